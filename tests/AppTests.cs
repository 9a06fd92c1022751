/*
 * Drives the settings program's forms in this process by calling their own click handlers through
 * reflection, against one school that School lays out on disk. AppProcess is a shared fixture. It
 * points SystemRoot, the working folder, the registry's InstPath and the settings' config file
 * name at that school, and Dispose puts each one back. The collection turns off parallel runs
 * because all of these are process-wide. Before each test, the AppTests constructor blanks the
 * OAuth keys and sets the negative-behaviour window in config.xml, then reloads the settings
 * singleton, so every test starts from the same config. Answering keeps a WinForms timer running
 * that closes message boxes and records their text, so handlers that show modal boxes can return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using SIMSExtractorApp;
using Xunit;

namespace Tests
{
    /// <summary>The settings program's forms in this process (they need a display: the tests run under
    /// xvfb-run), on a school as installed (School: SIMS folder, install folder, its own Frog server
    /// stand-in), with the install folder as the working folder and named in the registry.</summary>
    public sealed class AppProcess : IDisposable
    {
        /// <summary>
        /// The one school for the whole collection; its default constructor also starts a local
        /// server process, which School.Dispose kills.
        /// </summary>
        internal readonly School School = new School();
        /// <summary>
        /// Both values are read when the field is initialised, before the constructor changes them,
        /// so Dispose can restore the state the process had before the fixture.
        /// </summary>
        private readonly string systemRoot = Environment.GetEnvironmentVariable("SystemRoot"), folder = Directory.GetCurrentDirectory();
        /// <summary>
        /// The registry value as it was before the fixture, or null if there was none; Dispose
        /// writes an empty string back in that case.
        /// </summary>
        private readonly object instPath;

        public AppProcess()
        {
            // SystemRoot now points at the school's windows folder, where School wrote the
            // SIMS.ini that names its sims folder.
            Environment.SetEnvironmentVariable("SystemRoot", Path.Combine(School.Folder, "windows"));
            Directory.SetCurrentDirectory(School.Install);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Frog\SIMS Extractor"))
            {
                instPath = key.GetValue("InstPath");
                // The value ends with a separator, as in the values.xml that School writes for
                // child processes.
                key.SetValue("InstPath", School.Install + "/");
            }
            // An absolute path, so that the settings' ReadConfig and the forms' saves use the
            // school's copy of config.xml and not one in some other working folder.
            MISExtractor.Global.Get().ConfigName = Path.Combine(School.Install, "config.xml");
        }

        public void Dispose()
        {
            // Dispose undoes the constructor's steps in reverse order and disposes the school
            // last.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Frog\SIMS Extractor"))
                key.SetValue("InstPath", instPath ?? "");
            MISExtractor.Global.Get().ConfigName = "config.xml";
            Directory.SetCurrentDirectory(folder);
            Environment.SetEnvironmentVariable("SystemRoot", systemRoot);
            School.Dispose();
        }
    }

    /// <summary>
    /// The fixture changes environment variables, the current folder, the registry and a settings
    /// singleton, so tests in this collection must not run alongside others.
    /// </summary>
    [CollectionDefinition("App in-process", DisableParallelization = true)]
    public class AppProcessCollection : ICollectionFixture<AppProcess>
    {
    }

    /// <summary>Each job of SIMSExtractorApp.exe through its forms' own handlers (called as a click
    /// calls them), then the rules of a group row.</summary>
    [Collection("App in-process")]
    public class AppTests
    {
        /// <summary>
        /// The same School object for every test, because the collection fixture is built once.
        /// </summary>
        private readonly School school;
        /// <summary>
        /// The process-wide settings singleton; the forms read and write this same object, so the
        /// tests assert on it directly.
        /// </summary>
        private readonly MISExtractor.Global settings = MISExtractor.Global.Get();

        public AppTests(AppProcess app)
        {
            school = app.School;
            // The keys are blanked so that a token saved by the authorisation test cannot carry
            // over into another test. "2weeks" is the stored value that the settings form shows as
            // "2 Weeks".
            school.Config(c => { c.Element("OAuthPrivate").Value = c.Element("OAuthPublic").Value = ""; c.Element("NegativeBehaviourFrom").Value = "2weeks"; });
            // Reloads the singleton from the config that was just edited, so a test also starts
            // clean of any in-memory edits left by an earlier test.
            settings.ReadConfig();
        }

        /// <summary>
        /// Finds a method by name among public and non-public instance methods and invokes it. If
        /// the name is overloaded, GetMethod throws AmbiguousMatchException; if there is no such
        /// method, the Invoke call on null fails. Exceptions thrown inside the method arrive
        /// wrapped in TargetInvocationException.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        /// <summary>
        /// Reads a non-public instance field. Private fields declared on a base type are not found
        /// this way, and the cast throws if the field's type does not fit T.
        /// </summary>
        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>Runs the action with each message box answered at once; gives the boxes' texts.</summary>
        private static List<string> Answering(Action action)
        {
            // A WinForms timer ticks on the UI thread, so it only fires while the action is
            // pumping messages, for example inside a modal box's own loop or during
            // Application.DoEvents. That is the moment a box is open and can be closed.
            List<string> texts = new List<string>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += (s, e) =>
                {
                    // ToList copies the open forms first, because closing a box changes
                    // Application.OpenForms while it is being enumerated.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        // The text is read before Close so that each closed box adds exactly one
                        // entry, in the order the boxes were found.
                        texts.Add(Field<string>(box, "msgbox_text"));
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        /// <summary>
        /// Maps each row's group name to its status label. ToDictionary throws if two rows share a
        /// group name.
        /// </summary>
        private static Dictionary<string, string> Statuses(frmMain main)
        {
            return Field<List<SIMSGroupInstallation>>(main, "groups").ToDictionary(g => g.GroupName, g => Field<Label>(g, "lblStatus").Text);
        }

        [Fact]
        public void TheMainWindowTestsTheTickedGroupsAndSavesTheirChoice()
        {
            using (frmMain main = new frmMain())
            {
                // The window is shown before the handlers are called, as it would be when a user
                // clicks.
                main.Show();
                List<SIMSGroupInstallation> groups = Field<List<SIMSGroupInstallation>>(main, "groups");
                SIMSGroupInstallation days = groups.Single(g => g.GroupName == "Timetable Days");
                // Clicking the group name toggles the row. Here it unticks Timetable Days and, as
                // the assertions below show, its two dependants too.
                Call(days, "lblGroupName_Click", days, EventArgs.Empty);
                SIMSTestFeedback feedback = Field<SIMSTestFeedback>(main, "feedback");

                // A stale line in the shared test report. The DoesNotContain check below proves
                // that a test run clears the report before it writes.
                Global.Get().TestReport.Add("an earlier run");
                Call(main, "btnTest_Click", null, EventArgs.Empty);

                // One row per group of the config; the days' dependants were unticked with it and not tested.
                string[] unticked = { "Timetable Days", "Period Events", "Period Instances" };
                // One row for each Data group in the config.
                Assert.Equal(36, groups.Count);
                Assert.Equal(new[] { "", "", "" }, unticked.Select(n => Statuses(main)[n]));
                // The row counts come from School.xml as written for this school: 2 pupils and 1
                // parent.
                Assert.Equal("Success: 2 rows.", Statuses(main)["Pupils"]);
                Assert.Equal("Success: 1 rows.", Statuses(main)["Parents"]);
                // The guest with no date of birth fails its row, so the test fails.
                Assert.Equal("Failed", Statuses(main)["Guest Pupils"]);
                // Every ticked row ends in one of exactly two forms, either a success with its
                // count or "Failed".
                Assert.All(Statuses(main).Where(r => !unticked.Contains(r.Key)), r => Assert.Matches("^(Success: [0-9]+ rows.|Failed)$", r.Value));
                Assert.Equal("Test Failed", Field<Label>(feedback, "lblFeedback").Text);
                Assert.True(Field<LinkLabel>(feedback, "lnkErrorReport").Visible);
                // The link opens a frmReport; Single also checks that only one report window is
                // open.
                Call(feedback, "lnkErrorReport_LinkClicked", null, null);
                using (frmReport report = Application.OpenForms.OfType<frmReport>().Single())
                {
                    string[] lines = Field<TextBox>(report, "txtReport").Lines;
                    // The report begins with the first group's block: a header line, the result,
                    // and a blank line.
                    Assert.Equal(new[] { "Running Test for SIMS Information", "Success: 1 rows.", "" }, lines.Take(3));
                    // The line after a group's header holds that group's result.
                    Assert.Equal("Failed", lines[lines.ToList().IndexOf("Running Test for Guest Pupils") + 1]);
                    Assert.DoesNotContain("an earlier run", lines);
                }

                // Saving writes config.xml. The config names groups without spaces
                // (TimetableDays), while the rows show them with spaces.
                Call(main, "btnSave_Click", null, EventArgs.Empty);
                XElement config = XElement.Load(Path.Combine(school.Install, "config.xml"));
                Assert.Equal(new[] { "false", "false", "false", "true" }, new[] { "TimetableDays", "PeriodEvents", "PeriodInstances", "Pupils" }
                    .Select(n => config.Elements("Data").Single(d => (string)d.Attribute("Group") == n).Element("Retrieve").Value));
            }
        }

        [Fact]
        public void ExtraOnParentsOpensTheParentOptionsWhoseOKKeepsTheChoices()
        {
            using (frmMain main = new frmMain())
            {
                // The Parents row's Extra button owns its options form, kept in the row's
                // extraForm field.
                SIMSGroupInstallation parents = Field<List<SIMSGroupInstallation>>(main, "groups").Single(g => g.GroupName == "Parents");
                Call(parents, "btnExtra_Click", null, EventArgs.Empty);
                Form options = Field<Form>(parents, "extraForm");
                Assert.True(options.Visible);
                // Mobile starts ticked because the school's config.xml retrieves it.
                Assert.True(Field<CheckBox>(options, "chkMobile").Checked);

                Field<CheckBox>(options, "chkMobile").Checked = false;
                // OK hides the form and copies its choices into the settings. Home email was not
                // changed, so it stays true.
                Call(options, "btnSave_Click", null, EventArgs.Empty);

                Assert.False(options.Visible);
                Assert.False(settings.RetrieveParentsMobile);
                Assert.True(settings.RetrieveParentsHomeEmail);
                // OK only hides the form, so the test disposes it itself.
                options.Dispose();
            }
        }

        [Fact]
        public void SettingsShowTheConfigAndTheRefusedLicenceAndOnlyOKKeepsEdits()
        {
            using (frmSettings form = new frmSettings())
            {
                // These values come from the config that School wrote: the user name "admin" and
                // the "2weeks" window set in the constructor.
                Assert.Equal("admin", Field<Label>(form, "lblSimsUsername").Text);
                Assert.Equal("2 Weeks", Field<ComboBox>(form, "cb_negBehFrom").SelectedItem);
                // The server refuses the licence, so the licence label reads "False".
                Assert.Equal("False", Field<Label>(form, "lblPPELicense").Text);
                Assert.StartsWith("Sends the information", Field<Label>(form, "lblSSL").Text);
                Field<CheckBox>(form, "chkMerge").Checked = true;
                // Cancel drops the ticked Merge box, so the singleton keeps false.
                Call(form, "btnCancel_Click", null, EventArgs.Empty);
            }
            Assert.False(settings.Merge);

            using (frmSettings form = new frmSettings())
            {
                Field<CheckBox>(form, "chkMerge").Checked = true;
                // Index 4 in the list is "3 Months", as the assertion after Save shows.
                Field<ComboBox>(form, "cb_negBehFrom").SelectedIndex = 4;
                Call(form, "btnSave_Click", null, EventArgs.Empty);
            }
            Assert.True(settings.Merge);
            Assert.Equal("3 Months", settings.NegativeBehaviourFrom);
        }

        [Fact]
        public void TheCodeFromTheAuthorisationPageGetsATokenSavedToTheConfigAndResetClearsIt()
        {
            // The desktop's browser: xdg-open here keeps the page it is given.
            string browser = Run.NewFolder(), path = Environment.GetEnvironmentVariable("PATH");
            // A shell script named xdg-open fetches the URL it is given with curl and saves the
            // page as page.html beside itself, so the authorisation page can be read back.
            File.WriteAllText(Path.Combine(browser, "xdg-open"), "#!/bin/sh\ncurl -s \"$1\" > \"$(dirname \"$0\")/page.html\"\n");
            // WaitForExit makes sure the script is executable before the click runs it.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(browser, "xdg-open")).WaitForExit();
            using (frmOAuth form = new frmOAuth())
            {
                form.Show();
                // The script's folder comes first on PATH only for the duration of the click, and
                // the finally block restores PATH even if the handler throws.
                Environment.SetEnvironmentVariable("PATH", browser + ":" + path);
                try { Call(form, "btnTokenLogin_Click", null, EventArgs.Empty); }
                finally { Environment.SetEnvironmentVariable("PATH", path); }
                string page = "", file = Path.Combine(browser, "page.html");
                // Polls up to 50 times, sleeping 100 ms after each try (about 5 s in all), until
                // the saved page is complete.
                for (int i = 0; i < 50 && !page.Contains("</html>"); i++, System.Threading.Thread.Sleep(100))
                    page = File.Exists(file) ? File.ReadAllText(file) : "";

                // The number inside <code>…</code> on the page; this is empty if the page has
                // none.
                Field<TextBox>(form, "txtAuthorisationCode").Text = Regex.Match(page, "<code>([0-9]+)</code>").Groups[1].Value;
                // No message box means the authorisation went through without an error.
                Assert.Empty(Answering(() => Call(form, "btnAuthoriseExtractor_Click", null, EventArgs.Empty)));
                Assert.True(Field<Panel>(form, "pnlValid").Visible);
                XElement config = XElement.Load(Path.Combine(school.Install, "config.xml"));
                Assert.NotEqual("", config.Element("OAuthPublic").Value.Trim());
                // Blanking the in-memory key before reloading proves that the key now in the
                // singleton came from the file: 32 lowercase hex digits.
                settings.OAuthPublicKey = "";
                settings.ReadConfig();
                Assert.Matches("^[0-9a-f]{32}$", settings.OAuthPublicKey);

                // Reset shows the token panel again and blanks both keys in config.xml.
                Call(form, "lnkReset_LinkClicked", null, null);
                Assert.True(Field<Panel>(form, "pnlTokenRequired").Visible);
                config = XElement.Load(Path.Combine(school.Install, "config.xml"));
                Assert.Equal("", config.Element("OAuthPublic").Value.Trim());
                Assert.Equal("", config.Element("OAuthPrivate").Value.Trim());

                // Reset while the server can't be reached: the error is shown, the keys are cleared.
                settings.OAuthPublicKey = "saved";
                // Nothing listens on port 1 of localhost, so the reset request fails.
                form.GetType().GetField("server", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, "http://localhost:1");
                // Exactly one box appears, the error, and the key is still cleared.
                Assert.Single(Answering(() => Call(form, "lnkReset_LinkClicked", null, null)));
                Assert.True(Field<Panel>(form, "pnlTokenRequired").Visible);
                Assert.Equal("", settings.OAuthPublicKey);
            }
        }

        [Fact]
        public void DocumentsClosesAtTheRefusedLicenceCheckEvenWhenAuthorised()
        {
            // Both keys are set so that the authorisation state cannot be what closes the form;
            // only the refused licence is left to do it.
            settings.OAuthPublicKey = settings.OAuthPrivateKey = "saved";
            frmDocuments form = new frmDocuments();

            // Show runs the form's load code, and DoEvents pumps messages so the timer in
            // Answering can close the box and capture its text.
            Assert.Equal(new[] { "PEP License Required" }, Answering(() => { form.Show(); Application.DoEvents(); }));
            Assert.True(form.IsDisposed);
            // The form closed before the login thread was ever created.
            Assert.Null(Field<System.Threading.Thread>(form, "runLoginThread"));
        }

        /// <summary>A group whose test gives its rows or throws, counting its runs.</summary>
        private class Group : MISExtractor.Groups.Group
        {
            /// <summary>
            /// Runs counts calls to RunTest. During runs before the optional throw, so a test can
            /// act in the middle of a run, for example by aborting it.
            /// </summary>
            public int Runs;
            public Exception Error;
            public Action During = () => { };
            public Group(string name) : base("Dt" + name, name) { }
            public override void RunLive() { }
            protected override void RunDebug(bool full) { }
            protected override void PreRequirements(string[] args) { }
            protected override void PostRequirements(string[] args) { }
            /// <summary>
            /// Every successful run reports 4 rows, which the row shows as its count.
            /// </summary>
            public override int RunTest()
            {
                Runs++;
                During();
                if (Error != null)
                    throw Error;
                return 4;
            }
        }

        [Fact]
        public void ARowsDependantsFollowItByItsOneModeAndRequiredRowsStayTicked()
        {
            // The third argument marks a row as required; the required row below stays ticked
            // however its parent is clicked.
            SIMSGroupInstallation parent = new SIMSGroupInstallation(new Group("Parent"), "Parent", false);
            SIMSGroupInstallation child = new SIMSGroupInstallation(new Group("Child"), "Child", false);
            SIMSGroupInstallation required = new SIMSGroupInstallation(new Group("Required"), "Required", true);
            int changes = 0;
            parent.Changed += (s, e) => changes++;
            required.Changed += (s, e) => changes++;
            parent.AddDependent(child);
            parent.AddDependent(required);

            // A click on the row unticks it and its ordinary dependant. The required dependant
            // keeps its tick.
            Call(parent, "SIMSGroupInstallation_Click", parent, EventArgs.Empty);
            Assert.Equal(new[] { false, false, true }, new[] { parent.RetrieveGroup, child.RetrieveGroup, required.RetrieveGroup });
            // A click on the status label toggles the row too, ticking the parent and its
            // dependant again.
            Call(parent, "lblStatus_Click", parent, EventArgs.Empty);
            Assert.Equal(new[] { true, true }, new[] { parent.RetrieveGroup, child.RetrieveGroup });

            // The last mode given covers every dependant: unticking no longer passes on.
            parent.AddDependent(new SIMSGroupInstallation(new Group("Other"), "Other", false), Dependence.OnCheck);
            // Under OnCheck the parent's unticking no longer unticks the child, but ticking the
            // parent still ticks a child that was unticked by hand.
            Call(parent, "lblGroupName_Click", parent, EventArgs.Empty);
            Assert.Equal(new[] { false, true }, new[] { parent.RetrieveGroup, child.RetrieveGroup });
            child.RetrieveGroup = false;
            Call(parent, "lblGroupName_Click", parent, EventArgs.Empty);
            Assert.True(child.RetrieveGroup);

            // A required row cannot be unticked; a click only says so.
            Assert.Equal(new[] { "Required must be retrieved by the SIMS Extractor." }, Answering(() => Call(required, "lblGroupName_Click", required, EventArgs.Empty)));
            Assert.True(required.RetrieveGroup);
            Assert.Equal(5, changes);
        }

        [Fact]
        public void ARowsTestReportsItsErrorsAndAPassedRowRunsAgainOnlyAfterReset()
        {
            // A test group that returns 4 rows, with no error set yet.
            Group group = new Group("Marks");
            SIMSGroupInstallation row = new SIMSGroupInstallation(group, "Marks", false);
            SIMSTestFeedback feedback = new SIMSTestFeedback();
            // The process-wide report that RunTest appends to; it is cleared so that the indexes
            // below count from this test's lines.
            List<string> report = Global.Get().TestReport;
            report.Clear();

            // An exception chain three deep. The report lists the outer message, then a line at
            // index 3 that is not checked, then the inner messages, then a blank line.
            group.Error = new InvalidOperationException("outer", new Exception("inner", new Exception("innermost")));
            Assert.False(row.RunTest(ref feedback));
            Assert.Equal(new[] { "Running Test for Marks", "Failed", "outer" }, report.Take(3));
            Assert.Equal(new[] { "inner", "innermost", "" }, report.Skip(4));
            Assert.Equal("Failed", Field<Label>(row, "lblStatus").Text);

            group.Error = null;
            report.Clear();
            Assert.True(row.RunTest(ref feedback));
            // The second call on a row that passed does not run the group again; Runs stays 2. It
            // adds only a blank line to the report, which is the last "" in the list.
            Assert.True(row.RunTest(ref feedback));
            Assert.Equal(new[] { "Running Test for Marks", "Success: 4 rows.", "", "" }, report);
            Assert.Equal(2, group.Runs);
            Assert.Equal(4, row.RowsCount);

            // An abort during the run ends it as aborted, keeping the count of the last success.
            row.Reset();
            group.Error = new Exception("stopped");
            group.During = row.AbortTest;
            report.Clear();
            Assert.False(row.RunTest(ref feedback));
            Assert.Equal(new[] { "Running Test for Marks", "Test Aborted", "" }, report);
            Assert.Equal(4, row.RowsCount);
        }
    }
}
