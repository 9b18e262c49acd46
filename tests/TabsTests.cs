/*
 * Drives MainFormV2 through its own methods and controls, then checks the files it saved and the
 * calendar backup it made. MainFormTests.Open supplies the form, and each file-based test runs in
 * its own TestFolder. A ListView helper checks how MyColumnSorter orders prices, dates and plain
 * text.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using SYRELIN.Data;
using Xunit;

namespace SYRELIN.Tests
{
    public class TabsTests
    {
        [Fact]
        public void PartsAndRoutinesAddedInTheWindowAreInTheSavedFiles()
        {
            using (new TestFolder())
            using (MainFormV2 form = MainFormTests.Open())
            {
                form.AddVehicle("Car");
                var part = new Part("Engine", 12.5, 2, "Plug", "P-1", "", "Shop", "", "", new DateTime(2025, 4, 1));
                form.AddPart(part);
                form.AddPart(new Part("Chassis", 3, 1, "Bolt", "", "", "", "", "", new DateTime(2025, 1, 1)));
                // The item is found by its Tag, the Part object itself, so that only the first
                // part is selected before DeleteSelectedParts.
                form.tabControl.SelectedTab = form.tabPageParts;
                form.listViewParts.Items.Cast<ListViewItem>().Single(i => i.Tag == part).Selected = true;
                form.DeleteSelectedParts();

                // Kind index 0 is expected to yield an engine routine, because the saved routine
                // is looked up in EngineRoutines.
                form.comboBoxRoutineKind.SelectedIndex = 0;
                form.dateTimePickerRoutine.Value = new DateTime(2025, 5, 2);
                // The option is located by its text, and AddRoutine is expected to show that same
                // text in the list's third column.
                form.checkedListBoxRoutine.SetItemChecked(form.checkedListBoxRoutine.Items.IndexOf("OilChangeDone"), true);
                form.textBoxRoutineComments.Text = "20W50";
                form.AddRoutine();
                Assert.Equal("OilChangeDone", form.listViewMaintenance.Items[0].SubItems[2].Text);

                // Releasing both managers drops their cached data, so the reads that follow come
                // from the files the form saved.
                PartsManager.Instance.Release();
                MaintenanceManager.Instance.Release();
                Assert.True(File.Exists("CarPARTS.xml"));
                // Only the bolt remains, which shows that the deletion was saved as well as the
                // additions.
                Assert.Equal("Bolt", PartsManager.Instance.GetParts("Car").Values.Single().Name);
                EngineRoutine routine = MaintenanceManager.Instance.GetMaintenanceRecords("Car").EngineRoutines.Single();
                Assert.True(routine.OilChangeDone);
                Assert.False(routine.OverhaulDone);
                Assert.Equal(new DateTime(2025, 5, 2), routine.When);
                Assert.Equal("20W50", routine.Comments);
            }
        }

        [Fact]
        public void CalendarAutoDeleteBacksUpThenKeepsOnlyRecentNotes()
        {
            using (new TestFolder())
            {
                // One entry is 40 days old and one is 2 days old. With the 30-day period set
                // below, only the older one falls outside it.
                var calendar = new Calendar();
                calendar.CalEntries[DateTime.Today.AddDays(-40)] = "old";
                calendar.CalEntries[DateTime.Today.AddDays(-2)] = "recent";
                calendar.Save();
                ConfigLDR.Data.bAutoDeleteCalendarEntries = true;
                ConfigLDR.Data.nAutoDeleteCalendarEntriesPeriodDays = 30;

                // Saving a note through the form runs the auto-delete. Afterwards the kept entries
                // are the new note plus the recent one.
                using (MainFormV2 form = MainFormTests.Open())
                {
                    form.monthCalendar.SetDate(DateTime.Today);
                    form.textBoxCalendarNote.Text = "race day";
                    form.SaveCalendarNote();
                }

                Hashtable kept = new Calendar().CalEntries;
                Assert.Equal(new[] { "race day", "recent" }, kept.Values.Cast<string>().OrderBy(s => s));
                // The backup is read as a BinaryFormatter-serialized Hashtable keyed by date, and
                // it still holds the entry that was removed.
                using (Stream backup = File.OpenRead("SYRELIN.calb"))
                {
                    var saved = (Hashtable)new BinaryFormatter().Deserialize(backup);
                    Assert.Equal("old", saved[DateTime.Today.AddDays(-40)]);
                }
            }
        }

        /// <summary>
        /// Builds a ListView whose second column holds the given texts, each subitem carrying the
        /// same tag. It sorts by that column in the given order and returns the column's texts as
        /// sorted.
        /// </summary>
        static string[] Sorted(string tag, SortOrder order, params string[] texts)
        {
            using (var listView = new ListView())
            {
                listView.CreateControl();
                foreach (string text in texts)
                {
                    var item = new ListViewItem("x");
                    // The tag goes on the subitem being sorted. The tests vary it to make the
                    // sorter compare prices, dates or plain text.
                    item.SubItems.Add(text).Tag = tag;
                    listView.Items.Add(item);
                }
                listView.ListViewItemSorter = new MyColumnSorter { SortColumn = 1, Order = order };
                listView.Sort();
                return listView.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
            }
        }

        [Fact]
        public void ColumnSorterOrdersPricesAndDatesByValue()
        {
            // Prices compare by value, so 2.50 comes before 10.00, and text that is not a price
            // sorts first when ascending.
            Assert.Equal(new[] { "n/a", "$2.50", "$10.00", "$100.00" },
                         Sorted("price", SortOrder.Ascending, "$10.00", "$2.50", "$100.00", "n/a"));
            Assert.Equal(new[] { "$100.00", "$10.00", "$2.50" },
                         Sorted("price", SortOrder.Descending, "$10.00", "$2.50", "$100.00"));
            // Dates compare as dates rather than as text, and a value that does not parse sorts
            // first when ascending.
            Assert.Equal(new[] { "not a date", "12/31/2023", "1/5/2024" },
                         Sorted("date", SortOrder.Ascending, "1/5/2024", "not a date", "12/31/2023"));
            // Without a tag the comparison is text that ignores case, so B falls between a and c.
            Assert.Equal(new[] { "a", "B", "c" }, Sorted(null, SortOrder.Ascending, "c", "a", "B"));
        }
    }
}
