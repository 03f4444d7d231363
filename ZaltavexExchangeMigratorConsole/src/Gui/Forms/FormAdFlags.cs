/*
 * Shows a set of LDAP AuthenticationTypes flags as ten check boxes and lets the user edit them.
 * The constructor stores the incoming value, OnLoad ticks the boxes from it, and the Close button
 * rebuilds the value from whatever is ticked and closes the form. Callers read
 * LdapAuthenticationTypes after the dialog closes. The property changes only in the Close button
 * handler, so closing the window any other way leaves it as it was passed in. Items in the list,
 * the checks in OnLoad and the cases in the click handler are tied together purely by index, so
 * all three must stay in the same order.
 */
using System;
using System.ComponentModel;
using System.DirectoryServices;
using System.Drawing;
using System.Windows.Forms;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms
{
    public class FormAdFlags : Form
    {
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// The item order added in InitializeComponent is the index contract used by OnLoad and the
        /// click handler.
        /// </summary>
        private CheckedListBox clLdapFlags;
        private TableLayoutPanel tableLayoutPanel2;
        private Button btnClose;

        public FormAdFlags(AuthenticationTypes ldapAuthenticationTypes)
        {
            InitializeComponent();
            LdapAuthenticationTypes = ldapAuthenticationTypes;
        }

        /// <summary>
        /// Holds the value passed to the constructor until the Close button replaces it with the
        /// union of the ticked flags.
        /// </summary>
        public AuthenticationTypes LdapAuthenticationTypes { get; set; }

        private void OnBtnCloseClick(object sender, EventArgs e)
        {
            // Starting from None makes unticked items clear their flag instead of keeping bits
            // from the value passed in.
            LdapAuthenticationTypes = AuthenticationTypes.None;


            // Each ticked index ORs in one flag, so ticking items 6 and 9 yields Secure | Signing.
            foreach (int index in clLdapFlags.CheckedIndices)
            {
                switch (index)
                {
                    case 0:
                        {
                            LdapAuthenticationTypes |= AuthenticationTypes.Anonymous;
                            break;
                        }
                    case 1:
                        {
                            LdapAuthenticationTypes |= AuthenticationTypes.Delegation;
                            break;
                        }
                    case 2:
                        {
                            LdapAuthenticationTypes |= AuthenticationTypes.Encryption;
                            break;
                        }
                    case 3:
                        {
                            LdapAuthenticationTypes |= AuthenticationTypes.FastBind;
                            break;
                        }
                    case 4:
                        {
                            LdapAuthenticationTypes |= AuthenticationTypes.ReadonlyServer;
                            break;
                        }
                    case 5:
                        {
                            LdapAuthenticationTypes |= AuthenticationTypes.Sealing;
                            break;
                        }
                    case 6:
                        {
                            LdapAuthenticationTypes |= AuthenticationTypes.Secure;
                            break;
                        }
                    // SecureSocketsLayer has the value of Encryption, so items 2 and 7 set the same bit.
                    case 7:
                        {
                            LdapAuthenticationTypes |= AuthenticationTypes.SecureSocketsLayer;
                            break;
                        }
                    case 8:
                        {
                            LdapAuthenticationTypes |= AuthenticationTypes.ServerBind;
                            break;
                        }
                    case 9:
                        {
                            LdapAuthenticationTypes |= AuthenticationTypes.Signing;
                            break;
                        }
                    // The list has exactly ten items, so an index outside 0 to 9 cannot arrive
                    // here.
                    default:
                        break;
                }
            }

            Close();
        }

        /// <summary>
        /// Runs after the constructor has stored the value, so the boxes reflect it when the form
        /// first appears.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Each box is ticked only when every bit of its flag is present in the current value.
            clLdapFlags.SetItemChecked(0, ((LdapAuthenticationTypes & AuthenticationTypes.Anonymous) == AuthenticationTypes.Anonymous));
            clLdapFlags.SetItemChecked(1, ((LdapAuthenticationTypes & AuthenticationTypes.Delegation) == AuthenticationTypes.Delegation));
            clLdapFlags.SetItemChecked(2, ((LdapAuthenticationTypes & AuthenticationTypes.Encryption) == AuthenticationTypes.Encryption));
            clLdapFlags.SetItemChecked(3, ((LdapAuthenticationTypes & AuthenticationTypes.FastBind) == AuthenticationTypes.FastBind));
            clLdapFlags.SetItemChecked(4, ((LdapAuthenticationTypes & AuthenticationTypes.ReadonlyServer) == AuthenticationTypes.ReadonlyServer));
            clLdapFlags.SetItemChecked(5, ((LdapAuthenticationTypes & AuthenticationTypes.Sealing) == AuthenticationTypes.Sealing));
            clLdapFlags.SetItemChecked(6, ((LdapAuthenticationTypes & AuthenticationTypes.Secure) == AuthenticationTypes.Secure));
            // Because of the shared value noted in the click handler, this box is always in the
            // same state as item 2.
            clLdapFlags.SetItemChecked(7, ((LdapAuthenticationTypes & AuthenticationTypes.SecureSocketsLayer) == AuthenticationTypes.SecureSocketsLayer));
            clLdapFlags.SetItemChecked(8, ((LdapAuthenticationTypes & AuthenticationTypes.ServerBind) == AuthenticationTypes.ServerBind));
            clLdapFlags.SetItemChecked(9, ((LdapAuthenticationTypes & AuthenticationTypes.Signing) == AuthenticationTypes.Signing));
        }

        /// <summary>
        /// Releases the designer container only on an explicit dispose, then lets the base form
        /// release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds an outer one-column table whose top row holds the list and whose fixed 27-pixel
        /// bottom row holds an inner table with the Close button in its right half. It also wires
        /// the button to the handler. It must run before OnLoad because OnLoad touches clLdapFlags.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            clLdapFlags = new CheckedListBox();
            tableLayoutPanel2 = new TableLayoutPanel();
            btnClose = new Button();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(clLdapFlags, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tableLayoutPanel1.Size = new Size(415, 189);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // clLdapFlags
            // 
            clLdapFlags.BackColor = SystemColors.Control;
            clLdapFlags.Dock = DockStyle.Fill;
            clLdapFlags.FormattingEnabled = true;
            clLdapFlags.Items.AddRange(new object[] { "Anonymous (no authentication is performed)", "Delegation (enables ADSI to delegate user's security context)", "Encryption (attaches cryptographic signature to avoid modification)", "Fast bind (objectClass is not used with ADSI)", "Read only server (no writeable server is requested)", "Sealing (encrypts data using Kerberos, Secure flag is mandatory)", "Secure (requests secure authentication)", "Secure Socket Layer (requires Certificate Server to be installed)", "Server bind (enable if ADs path includes server name)", "Signing (verifies data integrity, Secure flag is mandatory)" });
            clLdapFlags.Location = new Point(3, 3);
            clLdapFlags.Name = "clLdapFlags";
            clLdapFlags.Size = new Size(409, 154);
            clLdapFlags.TabIndex = 10;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Controls.Add(btnClose, 1, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(0, 162);
            tableLayoutPanel2.Margin = new Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tableLayoutPanel2.Size = new Size(415, 27);
            tableLayoutPanel2.TabIndex = 11;
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Right;
            btnClose.Location = new Point(337, 3);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 21);
            btnClose.TabIndex = 0;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += OnBtnCloseClick;
            // 
            // FormAdFlags
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(415, 189);
            Controls.Add(tableLayoutPanel1);
            Cursor = Cursors.Hand;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "FormAdFlags";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Active Directory Flags";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
