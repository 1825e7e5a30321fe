using System.IO;
using Xunit;

namespace GarminEfficiency.Tests {

    public class EfficiencyTCXTests {

        private static EfficiencyTCX Read(string filename)
        {
            EfficiencyTCX tcx = new EfficiencyTCX();
            tcx.ProcessFile(filename, Path.GetFileName(filename), 50);
            return tcx;
        }

        [Fact]
        public void SampleFileGivesLapAndActivityEfficiency()
        {
            EfficiencyTCX tcx = Read("sample.tcx");
            Assert.True(string.IsNullOrEmpty(tcx.ErrorMessage));
            Assert.True(tcx.FoundHeartRateData);
            Assert.Equal(2, tcx.Efficiency.subEfficiency.Count);
            // Worked out from the file: lap 1 runs 664.145 m by GPS and 630.9 m by footpod (the
            // 46.6 m sample whose SensorState is Absent left out) in 337.25 beats above resting.
            // Its fourth trackpoint has no Position: the GPS distance over it is measured from the
            // third, so none is lost.
            EfficiencyTCX.EfficiencySegment lap1 = tcx.Efficiency.subEfficiency[0];
            Assert.Equal(122.39, lap1.Efficiency(true, false), 2);
            Assert.Equal(116.27, lap1.Efficiency(false, false), 2);
            // The activity: 1464.471 m GPS, 1447.4 m footpod, 741.5 beats.
            Assert.Equal(122.75, tcx.Efficiency.Efficiency(true, false), 2);
            Assert.Equal(121.32, tcx.Efficiency.Efficiency(false, false), 2);
            Assert.Equal(28, tcx.Efficiency.getAllSubEfficiencies().Count);
        }

        [Fact]
        public void SamplesFollowPausesAndLaps()
        {
            EfficiencyTCX tcx = Read("sample.tcx");
            var lap1 = tcx.Efficiency.subEfficiency[0].getAllSubEfficiencies();
            var lap2 = tcx.Efficiency.subEfficiency[1].getAllSubEfficiencies();
            Assert.Equal(13, lap1.Count);
            // The distance goes on across the lap boundary.
            Assert.Equal(664.15, lap1[12].cumulativeDistanceMetersGPS, 2);
            Assert.Equal(709.75, lap2[0].cumulativeDistanceMetersGPS, 2);
            // A new lap is no pause: lap 2's 7 samples before its pause count from the activity's
            // start. The first after it is 15 s into its Track, and the point without a heart
            // rate is skipped, so the next sample spans 30 s.
            Assert.Equal(225, lap2[0].secondsSincePause);
            Assert.Equal(315, lap2[6].secondsSincePause);
            Assert.Equal(15, lap2[7].secondsSincePause);
            Assert.Equal(75, lap2[10].secondsSincePause);
            Assert.Equal(0, lap1[5].distanceMetersFP);
            Assert.Equal(129.2, lap2[0].elevationAbs, 1);
        }

        [Fact]
        public void FileWithoutHeartRateHasNoHeartRateData()
        {
            string filename = Path.GetTempFileName();
            File.WriteAllText(filename, "<TrainingCenterDatabase xmlns=\"http://www.garmin.com/xmlschemas/TrainingCenterDatabase/v2\"><Activities><Activity><Lap><Track>"
                + "<Trackpoint><Time>2026-06-01T07:00:00Z</Time><DistanceMeters>0</DistanceMeters></Trackpoint>"
                + "<Trackpoint><Time>2026-06-01T07:00:15Z</Time><DistanceMeters>50</DistanceMeters></Trackpoint>"
                + "</Track></Lap></Activity></Activities></TrainingCenterDatabase>");
            EfficiencyTCX tcx = Read(filename);
            Assert.True(string.IsNullOrEmpty(tcx.ErrorMessage));
            Assert.False(tcx.FoundHeartRateData);
            Assert.Empty(tcx.Efficiency.getAllSubEfficiencies());
        }

        [Fact]
        public void UnreadableFilesLeaveAnErrorMessage()
        {
            Assert.NotEmpty(Read("no such file.tcx").ErrorMessage);
            string filename = Path.GetTempFileName();
            File.WriteAllText(filename, "not a TCX file");
            EfficiencyTCX tcx = Read(filename);
            Assert.NotEmpty(tcx.ErrorMessage);
            Assert.Empty(tcx.Efficiency.subEfficiency);
        }
    }
}
