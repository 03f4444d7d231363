/*
 * Implements the wizard page where the operator picks which found mailboxes, groups and routes to
 * migrate, one domain at a time. Each domain from a source search becomes a SelectableDomain with
 * two DataTables, found and selected. The domain combo binds both grids to one domain's pair, and
 * move buttons, double-clicks and address files shift rows between the two tables. The selection
 * is saved to MigratorSettings and the journal on Next or Back and before every source search, and
 * LoadSettings restores it after ReInit rebuilds the tables. Next first rejects duplicate target
 * addresses and then asks about alias clashes; Action then checks the rows flagged for initial
 * migration against the target server.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;

using Zaltavex.ExchangeMigratorConsole.Controls;
using Zaltavex.ExchangeMigratorConsole.Localization;
using Zaltavex.ExchangeMigratorConsole.Tools;
using Zaltavex.ExchangeMigratorConsole.Interfaces;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorDefs.Interfaces;
using Zaltavex.ExchangeMigratorDefs.Items;
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Items.Enums;
using Zaltavex.ExchangeMigratorDefs.Items.Stats;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.ExchangeMigratorJournal.Core;
using Zaltavex.ExchangeMigratorJournal.Database;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.ExchangeMigratorLib.Com;
using Zaltavex.ExchangeMigratorLib.DirectoryService;
using Zaltavex.ExchangeMigratorLib.GraphService;
using Zaltavex.ExchangeMigratorLib.SollevanConnect;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
    /// <summary>
    /// Implements IPage. Its Init, Next, Back and Action members are the page's entry points, and
    /// PageParent is the object it reports progress to.
    /// </summary>
    public class PageSelection : UserControl, IPage
    {
        /// <summary>
        /// Action reports its outcome through IsActionSuccessful here and signals OnActionCompleted
        /// from a finally block, so completion is signalled even when it returns early.
        /// </summary>
        public PageActionBase ActionBase { get; } = new PageActionBase();

        public BarPanel Panel { get; } = PageManager.CreateBarPanel("selection", "SELECTION_BAR");

        /// <summary>
        /// These hold the tables of the domain shown in the combo. SelectDomains reassigns both and
        /// the move buttons read them, so a move acts on the displayed domain.
        /// </summary>
        private DataTable m_foundUsersTable;
        private DataTable m_selectedUsersTable;
        /// <summary>
        /// Holds the running source search so that OnAsyncSearchCompleted can unsubscribe from it.
        /// </summary>
        private AsyncOperationBase m_findUsersAndDomains;
        /// <summary>
        /// Holds one entry per discovered domain, in the same order as the combo items, so a combo
        /// index addresses this list directly.
        /// </summary>
        private List<SelectableDomain> m_selectableDomains = new List<SelectableDomain>();
        /// <summary>
        /// Stores the filter texts of each domain, keyed by combo index: Item1 is for the found
        /// grid and Item2 for the selected grid. InitializeDomains adds one empty pair per domain,
        /// so switching domains restores that domain's own filters.
        /// </summary>
        private Dictionary<int, Tuple<string, string>> m_filters = new Dictionary<int, Tuple<string, string>>();
        /// <summary>
        /// Holds addresses waiting for a source search to bring them in. LoadSettings merges them
        /// into the restored selection of the first domain it processes and then clears the field,
        /// so they are applied once.
        /// </summary>
        private List<SelectedItem> m_selection;

        public PageSelection()
        {
            // The controls must exist before Localize assigns their texts.
            this.InitializeComponent();
            this.Localize();
        }
        
        /// <summary>
        /// Replaces the designer placeholder texts with translated strings. BtnToggleInitial and
        /// BtnLoadAll are not set here and keep their designer texts.
        /// </summary>
        private void Localize()
        {
            this.lbSelectionCaption.Text = TextTranslator.Instance.GetText("SELECTION_HEADER");
            this.lbSelectionDomain.Text = TextTranslator.Instance.GetText("SELECTION_DOMAIN").Colon();
            this.lbFoundUsers.Text = TextTranslator.Instance.GetText("SELECTION_FOUNDUSERS");
            this.lbSelectedUsers.Text = TextTranslator.Instance.GetText("SELECTION_SELECTEDUSERS");
            this.btnAddUser.Text = TextTranslator.Instance.GetText("BTN_ADD");
            this.btnAddAllUsers.Text = TextTranslator.Instance.GetText("BTN_ADD_ALL");
            this.btnRemoveUser.Text = TextTranslator.Instance.GetText("BTN_REMOVE");
            this.btnRemoveAllUsers.Text = TextTranslator.Instance.GetText("BTN_REMOVE_ALL");
            this.lbFoundFilter.Text = TextTranslator.Instance.GetText("SELECTION_FILTER_FOUND").Colon();
            this.lbSelectedFilter.Text = TextTranslator.Instance.GetText("SELECTION_FILTER_SELECTED").Colon();
            this.cbCreateEmptyDomains.Text = TextTranslator.Instance.GetText("SELECTION_CREATE_EMPTY_DOMAINS");
            this.CbMergeAccounts.Text = TextTranslator.Instance.GetText("SELECTION_MERGE_ACCOUNTS");
            this.lUsersFromFile.Text = TextTranslator.Instance.GetText("SELECTION_USERS_FROM_FILE").Colon();
            this.btnSaveSelection.Text = TextTranslator.Instance.GetText("SELECTION_SAVE_TO_FILE");
        }

        /// <summary>
        /// Wraps the table in a new BindingSource, so FilterUsers can set a row filter without
        /// changing the table. The column indexes follow CreateDataTable's order: 0 Initial, 1
        /// Address, 2 Type and 3 Id. Id stays hidden because it serves only for matching.
        /// </summary>
        private BindingSource BindDataSource(DataGridView view, object dataSource)
        {
            BindingSource source = new BindingSource()
            {
                DataSource = dataSource
            };

            view.DataSource = source;
            view.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            view.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            view.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            view.Columns[3].Visible = false;

            return source;
        }

        private void OnFilterFoundUsersKeyUp(object sender, KeyEventArgs e)
        {
            // Keeps the selected-grid text and replaces only the found-grid text for the current
            // domain before refiltering.
            m_filters[comboSelectionDomain.SelectedIndex] = Tuple.Create(this.tbFilterFoundUsers.Text, m_filters[comboSelectionDomain.SelectedIndex].Item2);
            FilterFoundUsers();
        }

        private void OnFilterSelectedUsersKeyUp(object sender, KeyEventArgs e)
        {
            // Mirrors the found-grid handler: only Item2 changes for the current domain.
            m_filters[comboSelectionDomain.SelectedIndex] = Tuple.Create(m_filters[comboSelectionDomain.SelectedIndex].Item1, this.tbFilterSelectedUsers.Text);
            FilterSelectedUsers();
        }

        private void FilterFoundUsers()
        {
            this.FilterUsers(this.gridFoundUsers.DataSource as BindingSource, this.tbFilterFoundUsers.Text);
        }

        private void FilterSelectedUsers()
        {
            this.FilterUsers(this.gridSelectedUsers.DataSource as BindingSource, this.tbFilterSelectedUsers.Text);
        }

        /// <summary>
        /// Builds a substring match on Address. The LIKE wildcards * and % and the bracket
        /// characters are wrapped in brackets so they match literally, and single quotes are
        /// doubled for the string literal. Example: a*b'c becomes Address LIKE '*a[*]b''c*'. An
        /// empty text clears the filter and shows all rows.
        /// </summary>
        private void FilterUsers(BindingSource bindingSource, string filterText)
        {
            if (bindingSource == null)
                return;

            if (String.IsNullOrEmpty(filterText))
            {
                bindingSource.Filter = String.Empty;
                return;
            }

            string specialChars = @"*%[]";
            string escapedFilter = string.Empty;
            for (int i = 0; i < filterText.Length; i++)
            {
                if (specialChars.Contains(string.Format("{0}", filterText[i])))
                {
                    escapedFilter += string.Format("[{0}]", filterText[i]);
                }
                else
                {
                    escapedFilter += filterText[i];
                }
            }

            bindingSource.Filter = "Address LIKE '*" + escapedFilter.Replace("'", "''") + "*'";
        }

        private void InitializeDomains()
        {
            // Clearing the items also resets the combo selection. The filter map is rebuilt from
            // scratch so that its keys 0..n-1 match the new item indexes.
            this.comboSelectionDomain.Items.Clear();
            this.m_filters.Clear();
            if (m_selectableDomains.Count > 0)
            {
                int index = 0;
                foreach (SelectableDomain selectableDomain in m_selectableDomains)
                {
                    this.comboSelectionDomain.Items.Add(selectableDomain.Name);
                    m_filters.Add(index++, Tuple.Create("", ""));
                }

                // Selecting the first domain raises SelectedIndexChanged, which binds the grids
                // and applies that domain's empty filters.
                this.comboSelectionDomain.SelectedIndex = 0;
            }
            else
            {
                this.comboSelectionDomain.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Binds the grids first. It then loads the stored filter texts of the new domain into the
        /// boxes and applies them to the new sources, because each new BindingSource starts
        /// unfiltered.
        /// </summary>
        private void OnSelectionDomainSelectedIndexChanged(object sender, EventArgs e)
        {
            this.SelectDomains();

            var filters = m_filters[comboSelectionDomain.SelectedIndex];
            this.tbFilterFoundUsers.Text = filters.Item1;
            this.tbFilterSelectedUsers.Text = filters.Item2;

            this.FilterFoundUsers();
            this.FilterSelectedUsers();
        }
        
        private void SelectDomains()
        {
            // Rejects an index outside the domain list, and the grids keep whatever they were
            // bound to before.
            if (this.comboSelectionDomain.SelectedIndex >= m_selectableDomains.Count || this.comboSelectionDomain.SelectedIndex == -1)
            {
                this.comboSelectionDomain.SelectedIndex = -1;
                return;
            }

            SelectableDomain domain = m_selectableDomains[this.comboSelectionDomain.SelectedIndex];

            // The assignment inside the call caches the table for the move buttons while binding
            // it.
            BindDataSource(this.gridFoundUsers, m_foundUsersTable = domain.FoundUsersTable);
            BindDataSource(this.gridSelectedUsers, m_selectedUsersTable = domain.SelectedUsersTable);
        }

        /// <summary>
        /// Turns an address into a LIKE pattern with no active wildcards, so the pattern matches
        /// only the whole address. Example: o'n[1] becomes o''n[[]1[]]. ReadSelectedUsersFromFile
        /// uses it to find a row by exact address.
        /// </summary>
        private string EscapeLikePattern(string str)
        {
            List<KeyValuePair<string, string>> patterns = new List<KeyValuePair<string, string>>{
                new KeyValuePair<string, string>(@"'", @"''"),
                new KeyValuePair<string, string>(@"[", @"[[]"),
                new KeyValuePair<string, string>(@"]", @"[]]"),
                new KeyValuePair<string, string>(@"*", @"[*]"),
                new KeyValuePair<string, string>(@"%", @"[%]")
            };

            // One pass over the characters, so a replacement is never escaped again.
            return string.Concat(str.Select(c => patterns.Find(pattern => pattern.Key == c.ToString()).Value ?? c.ToString()));
        }

        /// <summary>
        /// Copies the row into the target with ImportRow and then removes it from the source, so
        /// the row keeps its Initial flag. On any exception it logs the address and returns false,
        /// and callers treat false as not moved.
        /// </summary>
        private bool MoveOneUser(DataTable sourceTable, DataTable targetTable, DataRow dataRow)
        {
            bool retVal;
            try
            {
                targetTable.ImportRow(dataRow);
                sourceTable.Rows.Remove(dataRow);
                retVal = true;
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLog(string.Format("Cannot move {0}. Error: {1}", dataRow["Address"], ex.ToString()));
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Walks the grid rows, not the table, so only rows that pass the current filter are moved,
        /// even with all set. Moving a row removes it from the grid and shifts later rows down, so
        /// i advances only past rows that stay. done ends the loop after the single selected row is
        /// moved, or when one row is left.
        /// </summary>
        private void MoveUsers(DataGridView sourceDataGrid, DataTable sourceTable, DataTable targetTable, bool all)
        {
            bool done = false;
            int i = 0;
            while (sourceDataGrid.Rows.Count > 0 && !done)
            {
                // Example: rows A, B and C, with only B selected and all false. At i=0, A stays
                // and i becomes 1. B is selected and is the only selection, so done is set and B
                // moves.
                if ((!all && sourceDataGrid.SelectedRows.Count == 1 && sourceDataGrid.Rows[i].Selected) || sourceDataGrid.Rows.Count == 1)
                {
                    done = true;
                }

                if (all || sourceDataGrid.Rows[i].Selected)
                {
                    DataRowView view = sourceDataGrid.Rows[i].DataBoundItem as DataRowView;
                    // Removing the row from the source table also removes it from the grid, so i
                    // is not advanced here.
                    MoveOneUser(sourceTable, targetTable, view.Row);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Each manual move clears the file name box and its stored path, so the box stops showing
        /// the loaded file once the selection is edited by hand.
        /// </summary>
        private void OnBtnAddUserClick(object sender, EventArgs e)
        {
            this.MoveUsers(this.gridFoundUsers, m_foundUsersTable, m_selectedUsersTable, false);
            this.eUsersFromFile.Text = String.Empty;
            this.eUsersFromFile.Tag = null;
        }

        private void OnBtnAddAllUsersClick(object sender, EventArgs e)
        {
            this.MoveUsers(this.gridFoundUsers, m_foundUsersTable, m_selectedUsersTable, true);
            this.eUsersFromFile.Text = String.Empty;
            this.eUsersFromFile.Tag = null;
        }

        private void OnBtnRemoveUserClick(object sender, EventArgs e)
        {
            this.MoveUsers(this.gridSelectedUsers, m_selectedUsersTable, m_foundUsersTable, false);
            this.eUsersFromFile.Text = String.Empty;
            this.eUsersFromFile.Tag = null;
        }

        private void OnBtnRemoveAllUsersClick(object sender, EventArgs e)
        {
            this.MoveUsers(this.gridSelectedUsers, m_selectedUsersTable, m_foundUsersTable, true);
            this.eUsersFromFile.Text = String.Empty;
            this.eUsersFromFile.Tag = null;
        }

        private void OnFoundUsersDoubleClick(object sender, EventArgs e)
        {
            this.MoveUsers(this.gridFoundUsers, m_foundUsersTable, m_selectedUsersTable, false);
            this.eUsersFromFile.Text = String.Empty;
            this.eUsersFromFile.Tag = null;
        }

        private void OnSelectedUsersDoubleClick(object sender, EventArgs e)
        {
            this.MoveUsers(this.gridSelectedUsers, m_selectedUsersTable, m_foundUsersTable, false);
            this.eUsersFromFile.Text = String.Empty;
            this.eUsersFromFile.Tag = null;
        }

        /// <summary>
        /// Groups every item that shares an address. The first hit creates the list with the
        /// earlier item and the new one, and later hits append only the new item. Example: three
        /// items on a@d give [first, second] and then [first, second, third].
        /// </summary>
        private void AddCollision(Dictionary<string, List<MigratedItem>> collisions, string address, MigratedItem existingItem, MigratedItem item)
        {
            List<MigratedItem> collidingItems;
            if (collisions.TryGetValue(address, out collidingItems))
            {
                collidingItems.Add(item);
            }
            else
            {
                collisions.Add(address, new List<MigratedItem> { existingItem, item });
            }
        }

        /// <summary>
        /// Returns true and records a collision when the address is already a key in
        /// checkCollection. The caller decides whether to add the address afterwards.
        /// </summary>
        private bool CheckCollision(Dictionary<string, MigratedItem> checkCollection, string address, MigratedItem item, Dictionary<string, List<MigratedItem>> collisionCollection)
        {
            MigratedItem existingItem;
            if (checkCollection.TryGetValue(address, out existingItem))
            {
                AddCollision(collisionCollection, address, existingItem, item);
                return true;
            }
            return false;
        }

        /// <summary>
        /// When called from Next, this runs only after CheckCollisions has confirmed that all
        /// target addresses are distinct, so fullCheck.Add meets no duplicate key. Aliases are the
        /// entries of EmailAddressList after the first. Both kinds of clash are reported in one
        /// dialog, where the operator can continue or stop.
        /// </summary>
        private bool CheckAliasCollisions()
        {
            Dictionary<string, List<MigratedItem>> aliasCollisions = new Dictionary<string, List<MigratedItem>>();
            Dictionary<string, List<MigratedItem>> objectCollisions = new Dictionary<string, List<MigratedItem>>();
            Dictionary<string, MigratedItem> objectCollisionCheck = new Dictionary<string, MigratedItem>();
            Dictionary<string, MigratedItem> fullCheck = new Dictionary<string, MigratedItem>();

            foreach (SelectableDomain selectableDomain in m_selectableDomains)
            {
                foreach (MigratedItem item in selectableDomain.GetSelectedItems())
                {
                    // Targets go into fullCheck before this item's aliases are checked, so an
                    // alias equal to the item's own target also counts as an object collision.
                    fullCheck.Add(item.TargetAddress, item);
                    // A target that matches an alias of an earlier item is an object collision,
                    // because objectCollisionCheck holds only aliases.
                    CheckCollision(objectCollisionCheck, item.TargetAddress, item, objectCollisions);
                    foreach (string alias in item.EmailAddressList.Skip(1))
                    {
                        // An alias that matches the target of this item or of an earlier one is an
                        // object collision.
                        CheckCollision(fullCheck, alias, item, objectCollisions);
                        // An alias already claimed by an earlier alias is an alias collision.
                        // Otherwise the alias is recorded so that later aliases and targets are
                        // checked against it.
                        if (!CheckCollision(objectCollisionCheck, alias, item, aliasCollisions))
                        {
                            objectCollisionCheck.Add(alias, item);
                        }
                    }
                }
            }
            // Example: if b@d and c@d both have the alias x@d, the message lists x@d under the
            // second heading with both items shown as target(type).
            if (aliasCollisions.Count > 0 || objectCollisions.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                if (objectCollisions.Count > 0)
                {
                    builder.Append("Aliases colliding with objects\n");
                    foreach (KeyValuePair<string, List<MigratedItem>> collision in objectCollisions)
                    {
                        builder.Append(collision.Key + ": " + string.Join(", ", collision.Value.Select(i => i.TargetAddress + "(" + i.TypeName() + ")")) + "\n");
                    }
                }
                if (aliasCollisions.Count > 0)
                {
                    builder.Append("Objects with colliding aliases\n");
                    foreach (KeyValuePair<string, List<MigratedItem>> collision in aliasCollisions)
                    {
                        builder.Append(collision.Key + ": " + string.Join(", ", collision.Value.Select(i => i.TargetAddress + "(" + i.TypeName() + ")")) + "\n");
                    }
                }
                string message = builder.ToString();
                Logger.Instance.WriteLog(LogLevel.Detailed, "Allias collisions:\n" + message);
                using (FormAskQuestion dialog = new FormAskQuestion("Alias collisions", "Some aliases have collision:\n" + message + "Do you want to continue?"))
                {
                    dialog.ResizeQuestion();
                    // Only an explicit No stops the wizard; any other result continues.
                    if (dialog.ShowDialog() == DialogResult.No)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Rejects any target address held by two selected items across all domains. It only
        /// reports the clash, with no option to continue, and logs it as an error.
        /// </summary>
        private bool CheckCollisions()
        {
            Dictionary<string, List<MigratedItem>> collisions = new Dictionary<string, List<MigratedItem>>();
            Dictionary<string, MigratedItem> fullCheck = new Dictionary<string, MigratedItem>();

            foreach (SelectableDomain selectableDomain in m_selectableDomains)
            {
                foreach (MigratedItem item in selectableDomain.GetSelectedItems())
                {

                    if (!CheckCollision(fullCheck, item.TargetAddress, item, collisions))
                    {
                        fullCheck.Add(item.TargetAddress, item);
                    }
                }
            }

            if (collisions.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                foreach (KeyValuePair<string, List<MigratedItem>> collision in collisions)
                {
                    // Names each item by its type and adds its source principal name when that
                    // differs from the target address, so items of the same type can be told
                    // apart.
                    IEnumerable<string> itemNames = collision.Value.Select(i =>
                        (i.TargetAddress != i.SourcePrincipalName) ? i.TypeName() + "(" + i.SourcePrincipalName + ")" : (i.TypeName() ?? "")
                    );
                    builder.Append(collision.Key + ": " + string.Join(", ", itemNames) + "\n");
                }

                string message = builder.ToString();
                Logger.Instance.WriteLog(LogLevel.Error, "There are collisions:\n" + message);
                using (FormError msgBox = new FormError("There are collisions:\n" + message))
                {
                    msgBox.AutoSize = true;
                    msgBox.ShowDialog();
                }
            }

            return collisions.Count == 0;
        }

        /// <summary>
        /// Writes each domain's selected items into the settings under the domain name, and its
        /// address/id pairs into the journal. It then stores the two checkboxes and saves the
        /// settings once at the end. LoadSettings reads the journal side back.
        /// </summary>
        private void SaveSettings()
        {
            foreach (SelectableDomain selectableDomain in m_selectableDomains)
            {
                MigratorSettings.Instance.FoundDomains[selectableDomain.Name].SelectedItems = selectableDomain.GetSelectedItems();
                JournalOperator.Instance.SaveSelection(selectableDomain.Name, selectableDomain.GetSelectedItemsStrings());
            }

            MigratorSettings.Instance.CreateEmptyDomains = this.cbCreateEmptyDomains.Checked;
            MigratorSettings.Instance.MergeAccounts = this.CbMergeAccounts.Checked;
            MigratorSettings.Instance.Save();
        }

        /// <summary>
        /// Items that carry an id match by id alone, and the other items match by address only.
        /// </summary>
        private bool ItemMatch(SelectedItem item, string id, string address)
        {
            if (item.IsId())
            {
                return item.Id == id;
            }
            else
            {
                return item.Address == address;
            }
        }

        private bool ItemMatch(SelectedItem item1, SelectedItem item2)
        {
            return ItemMatch(item1, item2.Id, item2.Address);
        }

        /// <summary>
        /// Restores each domain's saved selection by moving matching found rows into its selected
        /// table. Rows are collected first and removed after the loop, because changing a
        /// DataRowCollection while enumerating it throws. Then the checkboxes are restored and the
        /// first domain is shown. With no domains, only the checkboxes change.
        /// </summary>
        private void LoadSettings()
        {
            foreach (SelectableDomain selectableDomain in m_selectableDomains)
            {
                List<SelectedItem> selectedItems = JournalOperator.Instance.LoadSelection(selectableDomain.Name);
                if (m_selection != null)
                {
                    // Pending addresses are appended only when no journal entry already matches
                    // them. Because the field is cleared here, later domains get only their own
                    // journal entries.
                    selectedItems.AddRange(m_selection.Where(i => !selectedItems.Exists(j => ItemMatch(i, j))));
                    m_selection = null;
                }

                List<DataRow> movedRows = new List<DataRow>();
                foreach (DataRow row in selectableDomain.FoundUsersTable.Rows)
                {
                    if (selectedItems.Exists(i => ItemMatch(i, row["Id"] as string, row["Address"] as string)))
                    {
                        selectableDomain.SelectedUsersTable.ImportRow(row);
                        movedRows.Add(row);
                    }
                }

                movedRows.ForEach(i => { selectableDomain.FoundUsersTable.Rows.Remove(i); });
            }

            this.cbCreateEmptyDomains.Checked = MigratorSettings.Instance.CreateEmptyDomains;
            this.CbMergeAccounts.Checked = MigratorSettings.Instance.MergeAccounts;

            if (m_selectableDomains.Count > 0)
            {
                // Setting the index may raise SelectedIndexChanged. The explicit SelectDomains
                // call also covers the case where index 0 was already selected.
                this.comboSelectionDomain.SelectedIndex = 0;
                this.SelectDomains();
            }
        }

        /// <summary>
        /// These delegates let ShowUsersDialog share one dialog flow for loading and saving: the
        /// first opens a stream from the chosen dialog, and the second consumes that stream.
        /// </summary>
        private delegate Stream OpenFile<DialogType>(DialogType dialog);
        private delegate void ProcessFile(Stream stream);

        /// <summary>
        /// Also shows the file name and keeps the full path in Tag; the move handlers clear both.
        /// </summary>
        private Stream OpenFileForRead(OpenFileDialog dialog)
        {
            Stream stream = dialog.OpenFile();

            this.eUsersFromFile.Text = dialog.SafeFileName;
            this.eUsersFromFile.Tag = dialog.FileName;
            
            return stream;
        }

        private Stream OpenFileForWrite(SaveFileDialog dialog)
        {
            return dialog.OpenFile();
        }

        /// <summary>
        /// Replaces the whole selection with the file's addresses, one per line. Every domain's
        /// selected rows first go back to found. Each line is parsed as a mail address, its host
        /// picks the domain by exact name, and the row is found by exact address. Unmatched lines
        /// are collected; when performSearch is true they go to m_selection and to a source search,
        /// and LoadSettings adds them once the search returns.
        /// </summary>
        private void ReadSelectedUsersFromFile(Stream stream, bool performSearch = true)
        {
            foreach (SelectableDomain selectableDomain in m_selectableDomains)
                while (selectableDomain.SelectedUsersTable.Rows.Count > 0)
                    this.MoveOneUser(selectableDomain.SelectedUsersTable, selectableDomain.FoundUsersTable, selectableDomain.SelectedUsersTable.Rows[0]);

            StreamReader sr = null;
            List<SelectedItem> notFoundAddresses = new List<SelectedItem>();
            try
            {
                sr = new StreamReader(stream);
                while (!sr.EndOfStream)
                {
                    string address = sr.ReadLine();

                    // A line that cannot be parsed makes MailAddress throw, and ShowUsersDialog
                    // logs the exception. Lines after it are not read, while rows already moved
                    // stay selected.
                    MailAddress mailAddress = new MailAddress(address);
                    SelectableDomain selectableDomain = m_selectableDomains.Find(domain => domain.Name.Equals(mailAddress.Host));
                    DataRow[] rows = selectableDomain != null ? selectableDomain.FoundUsersTable.Select("Address LIKE '" + EscapeLikePattern(address) + "'") : null;
                    // The short-circuit order matters: rows is null when no domain matched, and
                    // MoveOneUser runs only when a row exists.
                    if (selectableDomain == null || rows.Count() == 0 || !this.MoveOneUser(selectableDomain.FoundUsersTable, selectableDomain.SelectedUsersTable, rows[0]))
                    {
                        notFoundAddresses.Add(new SelectedItem(address, null));
                    }
                }
            }
            finally
            {
                // Disposing the reader also closes the stream that the dialog opened.
                if (sr != null) sr.Dispose();
            }

            if (performSearch && notFoundAddresses.Count != 0)
            {
                m_selection = notFoundAddresses;
                if (m_selection.Count > 0)
                {
                    ReadSelectionFromSourceServer(m_selection);
                }
            }
        }

        /// <summary>
        /// Writes every domain's selected addresses, one per line, in the form
        /// ReadSelectedUsersFromFile reads back. Ids are not written, so a reloaded file matches
        /// rows by address.
        /// </summary>
        private void SaveSelectedUsersToFile(Stream stream)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(stream);
                foreach (SelectableDomain selectableDomain in m_selectableDomains)
                {
                    selectableDomain.GetSelectedItemsStrings().ForEach(item => {
                        sw.WriteLine(item.Address);
                    });
                }
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
            }
        }

        /// <summary>
        /// Shows the dialog starting in the application folder, and Cancel does nothing. Exceptions
        /// from opening or processing the file are logged with the file name; no message is shown
        /// to the operator.
        /// </summary>
        private void ShowUsersDialog<DialogType>(OpenFile<DialogType> openFileDel, ProcessFile processFileDel) where DialogType : FileDialog, new()
        {
            using (DialogType dialog = new DialogType())
            {
                dialog.InitialDirectory = Application.StartupPath;
                if (dialog.ShowDialog() == DialogResult.Cancel)
                    return;

                try
                {
                    Stream stream = openFileDel(dialog);
                    processFileDel(stream);
                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteLog("Failed to open file " + dialog.FileName + ". Error: " + ex.ToString());
                }
            }
        }

        private void BtnUsersFromFile_Click(object sender, EventArgs e)
        {
            // The lambda leaves performSearch at true, so addresses missing from the found tables
            // are requested from the source.
            this.ShowUsersDialog<OpenFileDialog>(this.OpenFileForRead, (stream) => this.ReadSelectedUsersFromFile(stream));
        }

        private void BtnSaveSelection_Click(object sender, EventArgs e)
        {
            this.ShowUsersDialog<SaveFileDialog>(this.OpenFileForWrite, this.SaveSelectedUsersToFile);
        }

        /// <summary>
        /// Holds one domain's two tables, built from MigratedDomain.Items, and converts between
        /// table rows and items. Each row stores the item's SID-based id, which GetSelectedItems
        /// uses to find the item again.
        /// </summary>
        public class SelectableDomain
        {
            public DataTable FoundUsersTable { get; }
            public DataTable SelectedUsersTable { get; }
            public string Name { get; }
            public MigratedDomain Domain { get; }

            /// <summary>
            /// Display names for three item types. TypeToString and StringToType use the same
            /// constants, so these names round-trip.
            /// </summary>
            const string DistGroupName = "Dist. Group";
            const string UserGroupName = "User Group";
            const string StaticRouteName = "Static Route";

            string TypeToString(MigratedItemType type)
            {
                switch (type)
                {
                    case MigratedItemType.DistributionGroup:
                        return DistGroupName;
                    case MigratedItemType.UserGroup:
                        return UserGroupName;
                    case MigratedItemType.StaticRoute:
                        return StaticRouteName;
                    default:
                        // Other types show their enum name.
                        return String.Format("{0}", type);
                }
            }

            MigratedItemType StringToType(string name)
            {
                switch (name)
                {
                    case DistGroupName:
                        return MigratedItemType.DistributionGroup;
                    case UserGroupName:
                        return MigratedItemType.UserGroup;
                    case StaticRouteName:
                        return MigratedItemType.StaticRoute;
                    default:
                        MigratedItemType type;
                        // An unknown name leaves type at its default value, because TryParse sets
                        // the out value to default on failure.
                        Enum.TryParse(name, out type);
                        return type;
                }
            }

            public SelectableDomain(string name, MigratedDomain domain)
            {
                this.Name = name;
                this.Domain = domain;

                FoundUsersTable = CreateDataTable();
                SelectedUsersTable = CreateDataTable();

                // Public folders are never added to the found table, so they cannot be selected on
                // this page.
                foreach (MigratedItem item in Domain.Items)
                {
                    if (item.Type != MigratedItemType.PublicFolder)
                    {
                        DataRow dataRow = FoundUsersTable.NewRow();
                        dataRow.BeginEdit();
                        dataRow["Address"] = item.SourceAddress;
                        dataRow["Type"] = TypeToString(item.Type);
                        dataRow["Id"] = item.Id(ConnectingIdType.SID);
                        dataRow.EndEdit();
                        FoundUsersTable.Rows.Add(dataRow);
                    }
                }
            }

            /// <summary>
            /// Maps selected rows back to domain items by id. Rows without an id are logged and
            /// skipped. The Initial cell counts as true only when it holds the bool true, so an
            /// unset (DBNull) cell means false.
            /// </summary>
            public List<MigratedItem> GetSelectedItems()
            {
                List<MigratedItem> items = new List<MigratedItem>();

                foreach (DataRow row in SelectedUsersTable.Rows)
                {
                    string id = row["Id"] as string;
                    if (!string.IsNullOrEmpty(id))
                    {
                        MigratedItem item = Domain.Items.Find(x => x.Id(ConnectingIdType.SID) == id);
                        item.ForcedInitialMigration = row["Initial"] is bool && (bool)row["Initial"];
                        if (item != null)
                        {
                            items.Add(item);
                        }
                    }
                    else
                    {
                        Logger.Instance.WriteLog(LogLevel.Error, String.Format("Selected item \"{0}\" from domain \"{1}\" does not have id, it will be skipped.", row["Address"], Name));
                    }
                }

                return items;
            }

            /// <summary>
            /// Returns address and id pairs for every selected row, including rows without an id.
            /// SaveSettings uses them for the journal, and SaveSelectedUsersToFile for the file.
            /// </summary>
            public List<SelectedItem> GetSelectedItemsStrings()
            {
                List<SelectedItem> strings = new List<SelectedItem>();

                foreach (DataRow row in SelectedUsersTable.Rows)
                {
                    strings.Add(new SelectedItem(row["Address"] as string, row["Id"] as string));
                }

                return strings;
            }

            /// <summary>
            /// The column order fixes indexes used elsewhere: 0 is Initial, the only editable
            /// column, followed by read-only Address, Type and Id. Initial is typed bool, so the
            /// grid shows it as a checkbox; a new row leaves it DBNull.
            /// </summary>
            private DataTable CreateDataTable()
            {
                DataTable dataTable = new DataTable();

                dataTable.BeginInit();
                dataTable.Columns.Add("Initial", typeof(bool));
                dataTable.Columns.Add(new DataColumn("Address") { ReadOnly = true });
                dataTable.Columns.Add(new DataColumn("Type") { ReadOnly = true });
                dataTable.Columns.Add(new DataColumn("Id") { ReadOnly = true });
                dataTable.EndInit();

                return dataTable;
            }
        }

        #region IPage Members

        public IPageParent PageParent { get; set; }
        public string LeftButtonText { get { return TextTranslator.Instance.GetText("BTN_BACK"); } }
        public string RightButtonText { get { return TextTranslator.Instance.GetText("BTN_NEXT"); } }
        public bool IsLeftButton { get { return true; } }
        public bool IsRightButton { get { return true; } }

        /// <summary>
        /// CheckCollisions runs first, and &amp;&amp; skips the alias prompt when it fails.
        /// Settings are saved only when both checks pass.
        /// </summary>
        public bool Next()
        {
            bool canContinue = this.CheckCollisions() && this.CheckAliasCollisions();
            if (canContinue)
            {
                this.SaveSettings();
            }
            return canContinue;
        }

        /// <summary>
        /// Going back runs the same checks and saves the same way as Next.
        /// </summary>
        public bool Back()
        {
            return this.Next();
        }

        /// <summary>
        /// Clears the domain list, so the LoadSettings call here restores only the checkboxes. With
        /// no found domains and no pending addresses, the journal selection for a null domain name
        /// is loaded and sent to a source search, whose completion calls ReInit. Otherwise ReInit
        /// rebuilds the page from the found domains in the settings at once.
        /// </summary>
        public void Init()
        {
            this.m_selectableDomains.Clear();
            this.LoadSettings();
            if (MigratorSettings.Instance.FoundDomains.Count == 0 && m_selection == null)
            {
                m_selection = JournalOperator.Instance.LoadSelection(null);
                if (m_selection.Count > 0)
                {
                    ReadSelectionFromSourceServer(m_selection);
                }
            }
            else
            {
                ReInit();
            }
        }

        public bool AlternativeNextAction()
        {
            return false;
        }

        #endregion

        #region IPage action members

        public bool IsActionAvailable { get { return true; } }
        public string ActionMessage { get { return "Verifying forced initial migrations ..."; } }
        /// <summary>
        /// Checks each selected row whose Initial cell is true. If its address opens on the target
        /// ZaltaVex server, the row is listed, unless MergeAccounts is on and the journal holds no
        /// folder sync state for it. With merging on, the operator accepts the duplication risk
        /// with OK or cancels. Without merging, Retry repeats the whole check until no account is
        /// listed. Cancel marks the action unsuccessful.
        /// </summary>
        public void Action()
        {
            try
            {
                // The status callback ignores all messages.
                ZaltaVexAccount zaltaVexAccount = new ZaltaVexAccount(MigratorSettings.Instance.GetZaltaVexTargetLoginCredentials(), (status, msg) => { });
                while (true)
                {
                    string accounts = string.Empty;
                    foreach (SelectableDomain selectableDomain in m_selectableDomains)
                    {
                        foreach (DataRow row in selectableDomain.SelectedUsersTable.Rows)
                        {
                            // Columns 0 and 1 are Initial and Address, as CreateDataTable orders
                            // them.
                            if (row[0] is bool && (bool)row[0])
                            {
                                string address = row[1] as string;
                                if (zaltaVexAccount.Open(address))
                                {
                                    if (!MigratorSettings.Instance.MergeAccounts || (MigratorSettings.Instance.MergeAccounts && JournalOperator.Instance.GetUserFolderSyncState(address) != null))
                                    {
                                        accounts += row[1] as string + Environment.NewLine;
                                    }
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(accounts))
                    {
                        if (MigratorSettings.Instance.MergeAccounts)
                        {
                            DialogResult result = MessageBox.Show($"Following users are marked for initial migration, but they exists on target ZaltaVex Server and some data was already migrated. If you will continue it will probably duplicate some data on target. To prevent duplication remove users data on target.{Environment.NewLine}Users:{Environment.NewLine}{Environment.NewLine}{accounts}", "Data duplication warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                            if (result == DialogResult.Cancel)
                            {
                                ActionBase.IsActionSuccessful = false;
                                return;
                            }
                            else
                            {
                                // Emptying accounts ends the loop after the operator confirmed.
                                accounts = string.Empty;
                            }
                        }
                        else
                        {
                            DialogResult result = MessageBox.Show($"Please, remove following users from target ZaltaVex Server or uncheck them from \"Initial Migration\":{Environment.NewLine}{Environment.NewLine}{accounts}", "Users selected for initial migration found on ZaltaVex Server", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                            if (result == DialogResult.Cancel)
                            {
                                ActionBase.IsActionSuccessful = false;
                                return;
                            }
                        }
                    }

                    // The list is empty here when no flagged account was found, after an accepted
                    // merge warning, or after a retry finds nothing.
                    if (string.IsNullOrEmpty(accounts))
                        break;
                }
                
                ActionBase.IsActionSuccessful = true;
            }
            finally
            {
                ActionBase.OnActionCompleted();
            }
        }

        #endregion

        /// <summary>
        /// Flips the Initial cell of each visible row in the selected grid; when a filter is set,
        /// only matching rows are in the grid. An unset cell becomes true, true becomes false and
        /// false becomes true.
        /// </summary>
        private void BtnToggleInitial_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in gridSelectedUsers.Rows)
            {
                if (row.Visible)
                {
                    row.Cells[0].Value = !(row.Cells[0].Value is bool) ? true : (bool)row.Cells[0].Value ? false : true;
                }
            }
        }

        /// <summary>
        /// Starts a full load from the source named in the settings. An unsupported source gets a
        /// message, and nothing starts.
        /// </summary>
        private void BtnLoadAll_Click(object sender, EventArgs e)
        {
            switch (MigratorSettings.Instance.MigrationSource)
            {
                case MigrationSourceType.MicrosoftExchange:
                   BeginAsyncLdapSearch("Loading all items from LDAP ...", null);
                    break;
                case MigrationSourceType.SollevanConnect:
                    BeginAsyncSollevanSearch();
                    break;
                case MigrationSourceType.ZaltaVexServer:
                    BeginAsyncZaltavexSearch();
                    break;
                case MigrationSourceType.Office365:
                    BeginAsyncOffice365Search();
                    break;
                default:
                    using (FormCustomMessageBox dialog = new FormCustomMessageBox(String.Format("Load all is not supported by source type {0}", MigratorSettings.Instance.MigrationSource), CustomMessageBoxButtons.Ok))
                    {
                        dialog.ShowDialog();
                    }
                    break;
            }
        }

        /// <summary>
        /// Disabling the page also blocks a second search from starting, and OnAsyncSearchCompleted
        /// enables it again. The current selection is saved before the search starts, so
        /// LoadSettings can restore it when ReInit rebuilds the tables from the new results.
        /// </summary>
        private void BeginAsyncSearch(string msg, Func<AsyncOperationBase> constructor)
        {
            if (!this.Enabled)
            {
                return;
            }

            this.Enabled = false;

            PageParent.OperationInProgress(msg);

            this.SaveSettings();

            this.m_findUsersAndDomains = constructor();
            this.m_findUsersAndDomains.AsyncOperationCompleted += this.OnAsyncSearchCompleted;
            this.m_findUsersAndDomains.BeginAsyncOperation();
        }

        /// <summary>
        /// Null loads everything; a list limits the search to those entries and changes the
        /// progress text.
        /// </summary>
        private void BeginAsyncSollevanSearch(List<SelectedItem> selectedItems = null)
        {
            this.BeginAsyncSearch("Loading " + (selectedItems == null ? "all" : "selected") + " items from Sollevan ...", () => new SollevanFindUsersAndDomains(selectedItems));
        }

        private void BeginAsyncZaltavexSearch(List<string> selectedItems = null)
        {
            this.BeginAsyncSearch("Loading " + (selectedItems == null ? "all" : "selected")+ " items from ZaltaVex ...", () => new ZaltaVexFindUsersAndDomains(selectedItems));
        }

        private void BeginAsyncLdapSearch(string msg, string query)
        {
            this.BeginAsyncSearch(msg, () => new LdapFindUsersAndDomains(query));
        }

        private void BeginAsyncOffice365Search()
        {
            this.BeginAsyncSearch("Loading all items from Office365 ...", () => new GraphFindDomainsAndUsers(MigratorSettings.Instance.Office365Tenant, MigratorSettings.Instance.Office365ClientId, MigratorSettings.Instance.Office365ClientSecret, null));
        }

        private void BeginAsyncOffice365Search(List<string> selectedItems)
        {
            this.BeginAsyncSearch("Loading previously selected items from Office365 ...", () => new GraphFindDomainsAndUsers(MigratorSettings.Instance.Office365Tenant, MigratorSettings.Instance.Office365ClientId, MigratorSettings.Instance.Office365ClientSecret, selectedItems));
        }

        /// <summary>
        /// Escapes the characters that are special in LDAP filter values as a backslash plus their
        /// hex code. The backslash is replaced first, so the backslashes added later are not
        /// escaped again. Example: a*(b) becomes a\2a\28b\29. Null or empty input is returned
        /// unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            return value.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }

        /// <summary>
        /// ORs one equality clause per address on the configured mail attribute. Example: the
        /// addresses x@d and y@d with attribute P give (|(P=x@d)(P=y@d)). An empty list builds no
        /// query and starts no search.
        /// </summary>
        private void ConstructLdapQueryAndBeginSearch(List<string> selectedItems)
        {
            string ldapQuery = string.Empty;

            foreach (string address in selectedItems)
            {
                ldapQuery = ldapQuery + "(" + MigratorSettings.Instance.LdapMailProperty + "=" + EscapeLdapFilterValue(address) + ")";
            }

            if (!string.IsNullOrEmpty(ldapQuery))
            {
                ldapQuery = "(|" + ldapQuery + ")";
                this.BeginAsyncLdapSearch("Loading previously selected items from LDAP ...", ldapQuery);
            }
        }

        /// <summary>
        /// Starts a search for only the given entries on the configured source. An unsupported
        /// source throws NotSupportedException.
        /// </summary>
        private void ReadSelectionFromSourceServer(List<SelectedItem> selectedItems)
        {
            switch (MigratorSettings.Instance.MigrationSource)
            {
                case MigrationSourceType.MicrosoftExchange:
                    // The Sollevan search receives the full SelectedItem entries; the other sources
                    // receive only the addresses.
                    this.ConstructLdapQueryAndBeginSearch(selectedItems.Select(i => i.Address).ToList());
                    break;
                case MigrationSourceType.SollevanConnect:
                    this.BeginAsyncSollevanSearch(selectedItems);
                    break;
                case MigrationSourceType.ZaltaVexServer:
                    this.BeginAsyncZaltavexSearch(selectedItems.Select(i => i.Address).ToList());
                    break;
                case MigrationSourceType.Office365:
                    this.BeginAsyncOffice365Search(selectedItems.Select(i => i.Address).ToList());
                    break;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Builds one SelectableDomain per found domain in the settings and empties each domain's
        /// SelectedItems list, so the tables carry the selection from here on. The combo and
        /// filters are then reset, the saved and pending selection is reapplied, the first domain
        /// is bound, and PageParent.SilentNext is called.
        /// </summary>
        private void ReInit()
        {
            this.m_selectableDomains.Clear();

            foreach (KeyValuePair<string, MigratedDomain> domain in MigratorSettings.Instance.FoundDomains)
            {
                MigratedDomain value = domain.Value;
                this.m_selectableDomains.Add(new SelectableDomain(domain.Key, value));
                value.SelectedItems.Clear();
            }

            this.InitializeDomains();
            this.LoadSettings();
            this.SelectDomains();

            PageParent.SilentNext();
        }

        /// <summary>
        /// Ends the progress display and detaches the handler first. On success the page is rebuilt
        /// from the new results. On failure the errors are shown and the previous tables stay.
        /// Enabled is restored in finally, even if ReInit throws, so the page is not left disabled.
        /// </summary>
        private void OnAsyncSearchCompleted(object sender, AsyncOperationBase.AsyncOperationCompletedEventArgs e)
        {
            try
            {
                PageParent.OperationEnded();

                m_findUsersAndDomains.AsyncOperationCompleted -= this.OnAsyncSearchCompleted;

                if (!e.ErrorOccured)
                {
                    this.ReInit();
                }
                else
                {
                    using (FormCustomMessageBox dialog = new FormCustomMessageBox(e.ErrorsString, CustomMessageBoxButtons.Ok))
                    {
                        dialog.ShowDialog();
                    }
                }
            }
            finally
            {
                this.Enabled = true;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Container for designer components; Dispose releases it along with the page.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.DataGridView gridFoundUsers;
        private System.Windows.Forms.DataGridView gridSelectedUsers;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Label lbSelectionDomain;
        /// <summary>
        /// The combo is a drop-down list only, so its index is either -1 or the index of an
        /// existing domain entry.
        /// </summary>
        private System.Windows.Forms.ComboBox comboSelectionDomain;
        private System.Windows.Forms.Label lbSelectionCaption;
        private System.Windows.Forms.TextBox tbFilterFoundUsers;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Label lbFoundFilter;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Label lbSelectedFilter;
        private System.Windows.Forms.TextBox tbFilterSelectedUsers;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        /// <summary>
        /// Read-only box that shows the loaded file name; its Tag holds the full path.
        /// </summary>
        private System.Windows.Forms.TextBox eUsersFromFile;
        private System.Windows.Forms.Button btnUsersFromFile;
        private System.Windows.Forms.Label lUsersFromFile;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.Label lbSelectedUsers;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel10;
        private System.Windows.Forms.Label lbFoundUsers;
        private System.Windows.Forms.Button BtnToggleInitial;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel11;
        private System.Windows.Forms.Button btnRemoveUser;
        private System.Windows.Forms.Button btnRemoveAllUsers;
        private System.Windows.Forms.Button btnSaveSelection;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel12;
        private System.Windows.Forms.Button btnAddUser;
        private System.Windows.Forms.Button btnAddAllUsers;
        private System.Windows.Forms.Button BtnLoadAll;
        private System.Windows.Forms.CheckBox cbCreateEmptyDomains;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel13;
        private System.Windows.Forms.CheckBox CbMergeAccounts;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the handlers the page depends on: filter KeyUp, grid
        /// double-clicks, button clicks and the domain combo's SelectedIndexChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.gridFoundUsers = new System.Windows.Forms.DataGridView();
            this.gridSelectedUsers = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.tbFilterFoundUsers = new System.Windows.Forms.TextBox();
            this.lbFoundFilter = new System.Windows.Forms.Label();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.lbSelectedFilter = new System.Windows.Forms.Label();
            this.tbFilterSelectedUsers = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.lbSelectedUsers = new System.Windows.Forms.Label();
            this.BtnToggleInitial = new System.Windows.Forms.Button();
            this.tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            this.lbFoundUsers = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel11 = new System.Windows.Forms.TableLayoutPanel();
            this.btnRemoveUser = new System.Windows.Forms.Button();
            this.btnRemoveAllUsers = new System.Windows.Forms.Button();
            this.btnSaveSelection = new System.Windows.Forms.Button();
            this.tableLayoutPanel13 = new System.Windows.Forms.TableLayoutPanel();
            this.CbMergeAccounts = new System.Windows.Forms.CheckBox();
            this.cbCreateEmptyDomains = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel12 = new System.Windows.Forms.TableLayoutPanel();
            this.btnAddUser = new System.Windows.Forms.Button();
            this.btnAddAllUsers = new System.Windows.Forms.Button();
            this.BtnLoadAll = new System.Windows.Forms.Button();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.lbSelectionDomain = new System.Windows.Forms.Label();
            this.comboSelectionDomain = new System.Windows.Forms.ComboBox();
            this.lbSelectionCaption = new System.Windows.Forms.Label();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.eUsersFromFile = new System.Windows.Forms.TextBox();
            this.btnUsersFromFile = new System.Windows.Forms.Button();
            this.lUsersFromFile = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridFoundUsers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSelectedUsers)).BeginInit();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            this.tableLayoutPanel10.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel11.SuspendLayout();
            this.tableLayoutPanel13.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel12.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lbSelectionCaption, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel8, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(684, 527);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.gridFoundUsers, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.gridSelectedUsers, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel6, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel7, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel9, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel10, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel4, 0, 3);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 116);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(678, 408);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // gridFoundUsers
            // 
            this.gridFoundUsers.AllowUserToAddRows = false;
            this.gridFoundUsers.AllowUserToDeleteRows = false;
            this.gridFoundUsers.AllowUserToResizeRows = false;
            this.gridFoundUsers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridFoundUsers.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridFoundUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridFoundUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridFoundUsers.Location = new System.Drawing.Point(3, 53);
            this.gridFoundUsers.Name = "gridFoundUsers";
            this.gridFoundUsers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridFoundUsers.Size = new System.Drawing.Size(333, 282);
            this.gridFoundUsers.TabIndex = 2;
            this.gridFoundUsers.DoubleClick += new System.EventHandler(this.OnFoundUsersDoubleClick);
            // 
            // gridSelectedUsers
            // 
            this.gridSelectedUsers.AllowUserToAddRows = false;
            this.gridSelectedUsers.AllowUserToDeleteRows = false;
            this.gridSelectedUsers.AllowUserToResizeRows = false;
            this.gridSelectedUsers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridSelectedUsers.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridSelectedUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSelectedUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridSelectedUsers.Location = new System.Drawing.Point(342, 53);
            this.gridSelectedUsers.Name = "gridSelectedUsers";
            this.gridSelectedUsers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridSelectedUsers.Size = new System.Drawing.Size(333, 282);
            this.gridSelectedUsers.TabIndex = 3;
            this.gridSelectedUsers.DoubleClick += new System.EventHandler(this.OnSelectedUsersDoubleClick);
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 2;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67F));
            this.tableLayoutPanel6.Controls.Add(this.tbFilterFoundUsers, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.lbFoundFilter, 0, 0);
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.Location = new System.Drawing.Point(0, 25);
            this.tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(339, 25);
            this.tableLayoutPanel6.TabIndex = 7;
            // 
            // tbFilterFoundUsers
            // 
            this.tbFilterFoundUsers.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbFilterFoundUsers.Location = new System.Drawing.Point(114, 3);
            this.tbFilterFoundUsers.Name = "tbFilterFoundUsers";
            this.tbFilterFoundUsers.Size = new System.Drawing.Size(222, 20);
            this.tbFilterFoundUsers.TabIndex = 6;
            this.tbFilterFoundUsers.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnFilterFoundUsersKeyUp);
            // 
            // lbFoundFilter
            // 
            this.lbFoundFilter.AutoSize = true;
            this.lbFoundFilter.Location = new System.Drawing.Point(3, 3);
            this.lbFoundFilter.Margin = new System.Windows.Forms.Padding(3);
            this.lbFoundFilter.Name = "lbFoundFilter";
            this.lbFoundFilter.Size = new System.Drawing.Size(35, 13);
            this.lbFoundFilter.TabIndex = 7;
            this.lbFoundFilter.Text = "label1";
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 2;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67F));
            this.tableLayoutPanel7.Controls.Add(this.lbSelectedFilter, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.tbFilterSelectedUsers, 1, 0);
            this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel7.Location = new System.Drawing.Point(339, 25);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 1;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(339, 25);
            this.tableLayoutPanel7.TabIndex = 8;
            // 
            // lbSelectedFilter
            // 
            this.lbSelectedFilter.AutoSize = true;
            this.lbSelectedFilter.Location = new System.Drawing.Point(3, 3);
            this.lbSelectedFilter.Margin = new System.Windows.Forms.Padding(3);
            this.lbSelectedFilter.Name = "lbSelectedFilter";
            this.lbSelectedFilter.Size = new System.Drawing.Size(35, 13);
            this.lbSelectedFilter.TabIndex = 0;
            this.lbSelectedFilter.Text = "label2";
            // 
            // tbFilterSelectedUsers
            // 
            this.tbFilterSelectedUsers.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbFilterSelectedUsers.Location = new System.Drawing.Point(114, 3);
            this.tbFilterSelectedUsers.Name = "tbFilterSelectedUsers";
            this.tbFilterSelectedUsers.Size = new System.Drawing.Size(222, 20);
            this.tbFilterSelectedUsers.TabIndex = 1;
            this.tbFilterSelectedUsers.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnFilterSelectedUsersKeyUp);
            // 
            // tableLayoutPanel9
            // 
            this.tableLayoutPanel9.ColumnCount = 2;
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67F));
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel9.Controls.Add(this.lbSelectedUsers, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.BtnToggleInitial, 1, 0);
            this.tableLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel9.Location = new System.Drawing.Point(339, 0);
            this.tableLayoutPanel9.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            this.tableLayoutPanel9.RowCount = 1;
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel9.Size = new System.Drawing.Size(339, 25);
            this.tableLayoutPanel9.TabIndex = 9;
            // 
            // lbSelectedUsers
            // 
            this.lbSelectedUsers.AutoSize = true;
            this.lbSelectedUsers.Location = new System.Drawing.Point(3, 3);
            this.lbSelectedUsers.Margin = new System.Windows.Forms.Padding(3);
            this.lbSelectedUsers.Name = "lbSelectedUsers";
            this.lbSelectedUsers.Size = new System.Drawing.Size(35, 13);
            this.lbSelectedUsers.TabIndex = 6;
            this.lbSelectedUsers.Text = "label2";
            // 
            // BtnToggleInitial
            // 
            this.BtnToggleInitial.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BtnToggleInitial.Location = new System.Drawing.Point(114, 0);
            this.BtnToggleInitial.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.BtnToggleInitial.Name = "BtnToggleInitial";
            this.BtnToggleInitial.Size = new System.Drawing.Size(222, 25);
            this.BtnToggleInitial.TabIndex = 7;
            this.BtnToggleInitial.Text = "Toggle Initial On Visible Users";
            this.BtnToggleInitial.UseVisualStyleBackColor = true;
            this.BtnToggleInitial.Click += new System.EventHandler(this.BtnToggleInitial_Click);
            // 
            // tableLayoutPanel10
            // 
            this.tableLayoutPanel10.ColumnCount = 2;
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67F));
            this.tableLayoutPanel10.Controls.Add(this.lbFoundUsers, 0, 0);
            this.tableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel10.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel10.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel10.Name = "tableLayoutPanel10";
            this.tableLayoutPanel10.RowCount = 1;
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel10.Size = new System.Drawing.Size(339, 25);
            this.tableLayoutPanel10.TabIndex = 10;
            // 
            // lbFoundUsers
            // 
            this.lbFoundUsers.AutoSize = true;
            this.lbFoundUsers.Location = new System.Drawing.Point(3, 3);
            this.lbFoundUsers.Margin = new System.Windows.Forms.Padding(3);
            this.lbFoundUsers.Name = "lbFoundUsers";
            this.lbFoundUsers.Size = new System.Drawing.Size(35, 13);
            this.lbFoundUsers.TabIndex = 5;
            this.lbFoundUsers.Text = "label1";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel11, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel13, 0, 1);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(339, 338);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(339, 70);
            this.tableLayoutPanel3.TabIndex = 11;
            // 
            // tableLayoutPanel11
            // 
            this.tableLayoutPanel11.ColumnCount = 4;
            this.tableLayoutPanel11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 82F));
            this.tableLayoutPanel11.Controls.Add(this.btnRemoveUser, 0, 0);
            this.tableLayoutPanel11.Controls.Add(this.btnRemoveAllUsers, 1, 0);
            this.tableLayoutPanel11.Controls.Add(this.btnSaveSelection, 3, 0);
            this.tableLayoutPanel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel11.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel11.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel11.Name = "tableLayoutPanel11";
            this.tableLayoutPanel11.RowCount = 1;
            this.tableLayoutPanel11.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel11.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel11.Size = new System.Drawing.Size(339, 35);
            this.tableLayoutPanel11.TabIndex = 1;
            // 
            // btnRemoveUser
            // 
            this.btnRemoveUser.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnRemoveUser.Location = new System.Drawing.Point(3, 3);
            this.btnRemoveUser.Name = "btnRemoveUser";
            this.btnRemoveUser.Size = new System.Drawing.Size(74, 23);
            this.btnRemoveUser.TabIndex = 0;
            this.btnRemoveUser.Text = "button3";
            this.btnRemoveUser.UseVisualStyleBackColor = true;
            this.btnRemoveUser.Click += new System.EventHandler(this.OnBtnRemoveUserClick);
            // 
            // btnRemoveAllUsers
            // 
            this.btnRemoveAllUsers.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnRemoveAllUsers.Location = new System.Drawing.Point(83, 3);
            this.btnRemoveAllUsers.Name = "btnRemoveAllUsers";
            this.btnRemoveAllUsers.Size = new System.Drawing.Size(74, 23);
            this.btnRemoveAllUsers.TabIndex = 1;
            this.btnRemoveAllUsers.Text = "button4";
            this.btnRemoveAllUsers.UseVisualStyleBackColor = true;
            this.btnRemoveAllUsers.Click += new System.EventHandler(this.OnBtnRemoveAllUsersClick);
            // 
            // btnSaveSelection
            // 
            this.btnSaveSelection.Location = new System.Drawing.Point(260, 3);
            this.btnSaveSelection.Name = "btnSaveSelection";
            this.btnSaveSelection.Size = new System.Drawing.Size(75, 23);
            this.btnSaveSelection.TabIndex = 3;
            this.btnSaveSelection.Text = "button1";
            this.btnSaveSelection.UseVisualStyleBackColor = true;
            this.btnSaveSelection.Click += new System.EventHandler(this.BtnSaveSelection_Click);
            // 
            // tableLayoutPanel13
            // 
            this.tableLayoutPanel13.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel13.ColumnCount = 2;
            this.tableLayoutPanel13.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanel13.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanel13.Controls.Add(this.CbMergeAccounts, 0, 0);
            this.tableLayoutPanel13.Controls.Add(this.cbCreateEmptyDomains, 1, 0);
            this.tableLayoutPanel13.Location = new System.Drawing.Point(3, 38);
            this.tableLayoutPanel13.Name = "tableLayoutPanel13";
            this.tableLayoutPanel13.RowCount = 1;
            this.tableLayoutPanel13.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel13.Size = new System.Drawing.Size(333, 29);
            this.tableLayoutPanel13.TabIndex = 2;
            // 
            // CbMergeAccounts
            // 
            this.CbMergeAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CbMergeAccounts.AutoSize = true;
            this.CbMergeAccounts.Location = new System.Drawing.Point(6, 6);
            this.CbMergeAccounts.Margin = new System.Windows.Forms.Padding(6, 6, 3, 3);
            this.CbMergeAccounts.Name = "CbMergeAccounts";
            this.CbMergeAccounts.Size = new System.Drawing.Size(174, 17);
            this.CbMergeAccounts.TabIndex = 3;
            this.CbMergeAccounts.Text = "Merge accounts";
            this.CbMergeAccounts.UseVisualStyleBackColor = true;
            // 
            // cbCreateEmptyDomains
            // 
            this.cbCreateEmptyDomains.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbCreateEmptyDomains.AutoSize = true;
            this.cbCreateEmptyDomains.Location = new System.Drawing.Point(186, 6);
            this.cbCreateEmptyDomains.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.cbCreateEmptyDomains.Name = "cbCreateEmptyDomains";
            this.cbCreateEmptyDomains.Size = new System.Drawing.Size(144, 17);
            this.cbCreateEmptyDomains.TabIndex = 2;
            this.cbCreateEmptyDomains.Text = "Create empty domains";
            this.cbCreateEmptyDomains.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel12, 0, 0);
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 338);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(339, 70);
            this.tableLayoutPanel4.TabIndex = 12;
            // 
            // tableLayoutPanel12
            // 
            this.tableLayoutPanel12.ColumnCount = 4;
            this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 126F));
            this.tableLayoutPanel12.Controls.Add(this.btnAddUser, 0, 0);
            this.tableLayoutPanel12.Controls.Add(this.btnAddAllUsers, 1, 0);
            this.tableLayoutPanel12.Controls.Add(this.BtnLoadAll, 3, 0);
            this.tableLayoutPanel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel12.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel12.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel12.Name = "tableLayoutPanel12";
            this.tableLayoutPanel12.RowCount = 1;
            this.tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel12.Size = new System.Drawing.Size(339, 35);
            this.tableLayoutPanel12.TabIndex = 2;
            // 
            // btnAddUser
            // 
            this.btnAddUser.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnAddUser.Location = new System.Drawing.Point(3, 3);
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.Size = new System.Drawing.Size(74, 23);
            this.btnAddUser.TabIndex = 0;
            this.btnAddUser.Text = "button1";
            this.btnAddUser.UseVisualStyleBackColor = true;
            this.btnAddUser.Click += new System.EventHandler(this.OnBtnAddUserClick);
            // 
            // btnAddAllUsers
            // 
            this.btnAddAllUsers.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnAddAllUsers.Location = new System.Drawing.Point(83, 3);
            this.btnAddAllUsers.Name = "btnAddAllUsers";
            this.btnAddAllUsers.Size = new System.Drawing.Size(74, 23);
            this.btnAddAllUsers.TabIndex = 1;
            this.btnAddAllUsers.Text = "button2";
            this.btnAddAllUsers.UseVisualStyleBackColor = true;
            this.btnAddAllUsers.Click += new System.EventHandler(this.OnBtnAddAllUsersClick);
            // 
            // BtnLoadAll
            // 
            this.BtnLoadAll.Location = new System.Drawing.Point(216, 3);
            this.BtnLoadAll.Name = "BtnLoadAll";
            this.BtnLoadAll.Size = new System.Drawing.Size(120, 23);
            this.BtnLoadAll.TabIndex = 2;
            this.BtnLoadAll.Text = "Load All From Source";
            this.BtnLoadAll.UseVisualStyleBackColor = true;
            this.BtnLoadAll.Click += new System.EventHandler(this.BtnLoadAll_Click);
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 2;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.Controls.Add(this.lbSelectionDomain, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.comboSelectionDomain, 1, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(0, 85);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(684, 28);
            this.tableLayoutPanel5.TabIndex = 1;
            // 
            // lbSelectionDomain
            // 
            this.lbSelectionDomain.AutoSize = true;
            this.lbSelectionDomain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbSelectionDomain.Location = new System.Drawing.Point(3, 3);
            this.lbSelectionDomain.Margin = new System.Windows.Forms.Padding(3);
            this.lbSelectionDomain.Name = "lbSelectionDomain";
            this.lbSelectionDomain.Size = new System.Drawing.Size(336, 22);
            this.lbSelectionDomain.TabIndex = 0;
            this.lbSelectionDomain.Text = "label1";
            // 
            // comboSelectionDomain
            // 
            this.comboSelectionDomain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboSelectionDomain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSelectionDomain.FormattingEnabled = true;
            this.comboSelectionDomain.Location = new System.Drawing.Point(345, 3);
            this.comboSelectionDomain.Name = "comboSelectionDomain";
            this.comboSelectionDomain.Size = new System.Drawing.Size(336, 21);
            this.comboSelectionDomain.TabIndex = 1;
            this.comboSelectionDomain.SelectedIndexChanged += new System.EventHandler(this.OnSelectionDomainSelectedIndexChanged);
            // 
            // lbSelectionCaption
            // 
            this.lbSelectionCaption.AutoSize = true;
            this.lbSelectionCaption.Location = new System.Drawing.Point(3, 3);
            this.lbSelectionCaption.Margin = new System.Windows.Forms.Padding(3);
            this.lbSelectionCaption.Name = "lbSelectionCaption";
            this.lbSelectionCaption.Size = new System.Drawing.Size(35, 13);
            this.lbSelectionCaption.TabIndex = 2;
            this.lbSelectionCaption.Text = "label2";
            // 
            // tableLayoutPanel8
            // 
            this.tableLayoutPanel8.ColumnCount = 3;
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel8.Controls.Add(this.eUsersFromFile, 1, 0);
            this.tableLayoutPanel8.Controls.Add(this.btnUsersFromFile, 2, 0);
            this.tableLayoutPanel8.Controls.Add(this.lUsersFromFile, 0, 0);
            this.tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel8.Location = new System.Drawing.Point(3, 53);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            this.tableLayoutPanel8.RowCount = 1;
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel8.Size = new System.Drawing.Size(678, 29);
            this.tableLayoutPanel8.TabIndex = 3;
            // 
            // eUsersFromFile
            // 
            this.eUsersFromFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eUsersFromFile.Location = new System.Drawing.Point(342, 3);
            this.eUsersFromFile.Name = "eUsersFromFile";
            this.eUsersFromFile.ReadOnly = true;
            this.eUsersFromFile.Size = new System.Drawing.Size(298, 20);
            this.eUsersFromFile.TabIndex = 6;
            // 
            // btnUsersFromFile
            // 
            this.btnUsersFromFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnUsersFromFile.Location = new System.Drawing.Point(646, 3);
            this.btnUsersFromFile.Name = "btnUsersFromFile";
            this.btnUsersFromFile.Size = new System.Drawing.Size(29, 23);
            this.btnUsersFromFile.TabIndex = 7;
            this.btnUsersFromFile.Text = "...";
            this.btnUsersFromFile.UseVisualStyleBackColor = true;
            this.btnUsersFromFile.Click += new System.EventHandler(this.BtnUsersFromFile_Click);
            // 
            // lUsersFromFile
            // 
            this.lUsersFromFile.AutoSize = true;
            this.lUsersFromFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lUsersFromFile.Location = new System.Drawing.Point(3, 0);
            this.lUsersFromFile.Name = "lUsersFromFile";
            this.lUsersFromFile.Size = new System.Drawing.Size(333, 29);
            this.lUsersFromFile.TabIndex = 8;
            this.lUsersFromFile.Text = "label1";
            // 
            // PageSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PageSelection";
            this.Size = new System.Drawing.Size(684, 527);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridFoundUsers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSelectedUsers)).EndInit();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            this.tableLayoutPanel10.ResumeLayout(false);
            this.tableLayoutPanel10.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel11.ResumeLayout(false);
            this.tableLayoutPanel13.ResumeLayout(false);
            this.tableLayoutPanel13.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel12.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel8.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
