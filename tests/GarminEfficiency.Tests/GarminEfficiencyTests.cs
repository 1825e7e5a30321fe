/*
 * These xUnit tests build the main form from command-line arguments and reach its private controls
 * by reflection. They check the tree's node text and colors, and the chart's plot list as nodes
 * are selected and check boxes change. Each test first resets the saved settings and sets a
 * resting heart rate of 50. The last test points XDG_CONFIG_HOME at a temporary GARMIN/Devices
 * folder to check the scan made when no file is given.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GarminEfficiency.Tests {

    public class GarminEfficiencyTests {

        /// <summary>
        /// A renamed field makes GetField return null, and the test then fails with
        /// NullReferenceException; a field of another type fails the cast instead.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Builds the form as Main does, with a resting heart rate set so that no dialog opens.
        /// </summary>
        private static GarminEfficiency Start(params string[] args)
        {
            // Reset drops settings left by earlier runs, such as RawGPS, which the first test
            // turns on, so each test starts from the defaults.
            Properties.Settings.Default.Reset();
            Properties.Settings.Default.RestingHR = 50;
            return new GarminEfficiency(args);
        }

        [Fact]
        public void OneFileIsListedWithItsLapsAndCharted()
        {
            using (GarminEfficiency form = Start("sample.tcx")) {
                TreeView tree = Field<TreeView>(form, "treeView1");
                Assert.Single(tree.Nodes);
                TreeNode file = tree.Nodes[0];
                // The activity's GPS efficiency is 1464.471 m / 1609 / 741.5 beats × 100000 =
                // 122.748. The text shows 122.74, and the footpod's 121.317 shows as 121.31, so
                // the form cuts the value to two places rather than rounding it.
                Assert.StartsWith(" - Efficiency GPS 122.74", file.Text);
                Assert.Contains(", Footpod 121.31", file.Text);
                Assert.Equal(2, file.Nodes.Count);
                Assert.StartsWith("Lap 1 - Efficiency GPS 122.39", file.Nodes[0].Text);
                Assert.StartsWith("Lap 2 - Efficiency GPS 123.04", file.Nodes[1].Text);

                // Selecting draws the smoothed GPS and footpod lines that the settings show.
                form.Show();
                object plot = Field<object>(form, "plotSurface2D1");
                tree.SelectedNode = file.Nodes[1];
                Assert.Equal(Color.Red, file.Nodes[1].ForeColor);
                // plots is NPlot's private list, so counting it checks what would be drawn without
                // rendering.
                Assert.Equal(2, Field<IList>(plot, "plots").Count);
                tree.SelectedNode = file;
                Assert.Equal(Color.Black, file.Nodes[1].ForeColor);
                Assert.Equal(2, Field<IList>(plot, "plots").Count);
                // A display option redraws the chart with its line.
                Field<CheckBox>(form, "RawGPSCheckBox").Checked = true;
                Assert.Equal(3, Field<IList>(plot, "plots").Count);
                // The elevation profile leaves a gap where lap 1's third sample has no altitude.
                Field<CheckBox>(form, "ElevationCheckBox").Checked = true;
                // EfficiencySegment stores 0 for a missing altitude, yet the chart's point here is
                // NaN, and the elevation line comes first in the list.
                Assert.True(double.IsNaN(((NPlot.LinePlot)Field<IList>(plot, "plots")[0]).OrdinateData[2]));

                // The options are kept for the next start.
                form.Close();
                // Reload rereads the stored settings, so the assert sees what closing the form
                // saved rather than the value in memory.
                Properties.Settings.Default.Reload();
                Assert.True(Properties.Settings.Default.RawGPS);
                Properties.Settings.Default.Reset();
            }
        }

        [Fact]
        public void ActivityWithoutAltitudeIsCharted()
        {
            string filename = Path.GetTempFileName();
            // With no Position and no AltitudeMeters, GPS distance and elevation are 0 throughout.
            // The second lap's one trackpoint has no earlier point to pair with, so it yields no
            // sample.
            File.WriteAllText(filename, "<TrainingCenterDatabase xmlns=\"http://www.garmin.com/xmlschemas/TrainingCenterDatabase/v2\"><Activities><Activity><Lap><Track>"
                + "<Trackpoint><Time>2026-06-01T07:00:00Z</Time><DistanceMeters>0</DistanceMeters><HeartRateBpm><Value>150</Value></HeartRateBpm><SensorState>Present</SensorState></Trackpoint>"
                + "<Trackpoint><Time>2026-06-01T07:00:15Z</Time><DistanceMeters>50</DistanceMeters><HeartRateBpm><Value>152</Value></HeartRateBpm><SensorState>Present</SensorState></Trackpoint>"
                + "<Trackpoint><Time>2026-06-01T07:00:30Z</Time><DistanceMeters>101</DistanceMeters><HeartRateBpm><Value>154</Value></HeartRateBpm><SensorState>Present</SensorState></Trackpoint>"
                + "</Track></Lap><Lap><Track>"
                + "<Trackpoint><Time>2026-06-01T07:00:45Z</Time><DistanceMeters>150</DistanceMeters><HeartRateBpm><Value>154</Value></HeartRateBpm><SensorState>Present</SensorState></Trackpoint>"
                + "</Track></Lap></Activity></Activities></TrainingCenterDatabase>");
            using (GarminEfficiency form = Start(filename)) {
                TreeView tree = Field<TreeView>(form, "treeView1");
                form.Show();
                Control plot = Field<Control>(form, "plotSurface2D1");
                tree.SelectedNode = tree.Nodes[0];
                Assert.Equal(2, Field<IList>(plot, "plots").Count);
                // A lap of one trackpoint has no sample: the chart is cleared on screen too.
                bool redrawn = false;
                // This handler checks that the chart control is repainted when its plot list is
                // emptied, not just that the list is cleared.
                plot.Invalidated += delegate { redrawn = true; };
                tree.SelectedNode = tree.Nodes[0].Nodes[1];
                Assert.Empty(Field<IList>(plot, "plots"));
                Assert.True(redrawn);
            }
        }

        [Fact]
        public void StartWithoutArgumentsListsTheDeviceFolder()
        {
            // A fresh GUID folder keeps runs and parallel tests from sharing files.
            string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string devices = Path.Combine(config, "GARMIN", "Devices");
            string history = Path.Combine(devices, "Forerunner", "History");
            Directory.CreateDirectory(history);
            File.Copy("sample.tcx", Path.Combine(history, "run.tcx"));
            // A valid root with no activities reads without error but finds no heart rate.
            File.WriteAllText(Path.Combine(history, "nohr.tcx"), "<TrainingCenterDatabase xmlns=\"http://www.garmin.com/xmlschemas/TrainingCenterDatabase/v2\"/>");
            File.Copy("sample.tcx", Path.Combine(devices, "Forerunner", "run.tcx"));
            File.Copy("sample.tcx", Path.Combine(devices, "Forerunner", "UserProfile.tcx"));
            // This file sits directly under Devices, so it is found after those in the device
            // folders and listed first.
            File.WriteAllText(Path.Combine(devices, "last.tcx"), "not a TCX file");
            // The old value is restored in finally so later tests see the real configuration
            // folder.
            string saved = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            try {
                using (GarminEfficiency form = Start()) {
                    TreeView tree = Field<TreeView>(form, "treeView1");
                    // The last found first, the user profile left out.
                    Assert.Equal(4, tree.Nodes.Count);
                    TreeNode bad = tree.Nodes[0];
                    Assert.Equal("last.tcx", bad.Name);
                    Assert.StartsWith("last.tcx - Data at the root level is invalid", bad.Text);
                    // Indexing Nodes by a string matches the node's Name, which holds the file
                    // name.
                    TreeNode noHeartRate = tree.Nodes["nohr.tcx"];
                    Assert.Equal("nohr.tcx - No heart rate data found", noHeartRate.Text);
                    // Files of the same name each keep their own laps.
                    TreeNode[] runs = tree.Nodes.Find("run.tcx", false);
                    Assert.Equal(2, runs.Length);
                    foreach (TreeNode run in runs) Assert.Equal(2, run.Nodes.Count);

                    // Selecting a file that has no efficiency clears the chart.
                    form.Show();
                    IList plots = Field<IList>(Field<object>(form, "plotSurface2D1"), "plots");
                    tree.SelectedNode = runs[0];
                    Assert.NotEmpty(plots);
                    tree.SelectedNode = bad;
                    Assert.Empty(plots);
                    // Selecting a charted file before noHeartRate means the next assert sees a
                    // full chart being cleared, not one that was already empty.
                    tree.SelectedNode = runs[1];
                    tree.SelectedNode = noHeartRate;
                    Assert.Empty(plots);
                }
            } finally {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", saved);
            }
        }
    }
}
