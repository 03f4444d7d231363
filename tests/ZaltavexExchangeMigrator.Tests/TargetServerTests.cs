/*
 * Tests of the target-server page and of the API client behind it. Page tests apply UseStandIns
 * and open the page with a wizard parent and Init. Next validates and stores the fields, and
 * Action logs in asynchronously. The lower-level tests create Authentication objects directly and
 * initialise the PropertyAccess singleton with a login's Sid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.GarviTra.Api;

namespace Zaltavex.ExchangeMigrator.Tests
{
    public class TargetServerTests
    {
        /// <summary>
        /// The page is initialised without being shown in a window, unlike ShowPage.
        /// </summary>
        private static PageTargetServer OpenPage()
        {
            var page = new PageTargetServer(true);
            page.PageParent = new FormWizardMain();
            page.Init();
            return page;
        }

        [Fact]
        public void NextSavesTheFieldsAndRefusesEmptyOnes()
        {
            TestEnvironment.NewJournal();
            TestEnvironment.UseStandIns();
            var page = OpenPage();
            // Init fills the host from the UseStandIns settings.
            Assert.Equal("127.0.0.1", TestEnvironment.Find<TextBox>(page, "TbZaltavexHost").Text);
            TestEnvironment.Find<TextBox>(page, "TbZaltavexUsername").Text = "";
            TestEnvironment.Find<NumericUpDown>(page, "NudImapPort").Value = 11993;

            // Next refuses because of the empty username, yet the changed port is stored and the
            // password stays as set.
            Assert.False(page.Next());
            Assert.Equal(System.Drawing.Color.LightPink, TestEnvironment.Find<TextBox>(page, "TbZaltavexUsername").BackColor);
            Assert.Equal(11993, MigratorSettings.Instance.ZaltavexServerImapPort);
            Assert.Equal(TestEnvironment.TargetPassword, MigratorSettings.Instance.ZaltavexServerAdminPassword);
        }

        [Fact]
        public void NextActionLogsInAndReadsTheTargetFacts()
        {
            TestEnvironment.NewJournal();
            TestEnvironment.UseStandIns();
            var page = OpenPage();
            Assert.True(page.Next());

            // Action runs only after Next has accepted the fields; the page is disabled until it
            // ends.
            page.Action();
            TestEnvironment.PumpUntil(() => page.Enabled);

            Assert.True(page.ActionBase.IsActionSuccessful);
            Assert.Equal("14.0", MigratorSettings.Instance.ZaltavexServerVersion);
            Assert.Equal("gwsuper@target.test", MigratorSettings.Instance.ZaltavexServerGwSuperUser);
        }

        [Fact]
        public void WrongTargetPasswordFailsWithTheReason()
        {
            TestEnvironment.NewJournal();
            TestEnvironment.UseStandIns();
            // A wrong password makes the constructor throw, with the HTTP status 401 in its
            // message.
            var error = Assert.ThrowsAny<Exception>(() => new Authentication(TestEnvironment.TargetAdmin, "wrong", "127.0.0.1", "4041"));
            Assert.Contains("401", error.Message);
        }

        /// <summary>
        /// A failed login on another port must not change the host used by the earlier login;
        /// PropertyAccess then reads C_Version through that earlier login.
        /// </summary>
        [Fact]
        public void EachLoginKeepsItsOwnHost()
        {
            var auth = new Authentication(TestEnvironment.TargetAdmin, TestEnvironment.TargetPassword, "127.0.0.1", "4041");
            Assert.ThrowsAny<Exception>(() => new Authentication(TestEnvironment.TargetAdmin, TestEnvironment.TargetPassword, "127.0.0.1", "4049"));

            PropertyAccess.Instance.Initialize(auth.Sid, auth);
            Assert.Equal("14.0", PropertyAccess.Instance.GetAccountProperties(new List<string> { "C_Version" }, "val")["C_Version"]);
        }

        /// <summary>
        /// The ids counted before come from rules left by earlier tests. Adding 40 rules must raise
        /// the distinct count by exactly 40, so GetRuleIds has to read every batch up to the last.
        /// Distinct keeps an id returned twice from counting twice.
        /// </summary>
        [Fact]
        public void RuleIdsAreReadBatchAfterBatchToTheLast()
        {
            var auth = new Authentication(TestEnvironment.TargetAdmin, TestEnvironment.TargetPassword, "127.0.0.1", "4041");
            PropertyAccess.Instance.Initialize(auth.Sid, auth);
            var before = new List<string>();
            PropertyAccess.Instance.GetRuleIds(ref before);
            for (int i = 0; i < 40; i++)
            {
                Assert.True(PropertyAccess.Instance.AddRule($"<title>Rule {i}</title>"));
            }

            var ids = new List<string>();
            PropertyAccess.Instance.GetRuleIds(ref ids);

            Assert.Equal(before.Count + 40, ids.Distinct().Count());
        }
    }
}
