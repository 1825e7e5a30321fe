using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GarminEfficiency {

    /// <summary>
    /// Reads one Garmin TCX activity file and holds its efficiency for the whole activity, for
    /// each lap and for each sample between two trackpoints.
    /// </summary>
    public class EfficiencyTCX {
        private static readonly XNamespace tcx = "http://www.garmin.com/xmlschemas/TrainingCenterDatabase/v2";

        /// <summary>
        /// Null or empty when the file was read; else why it could not be.
        /// </summary>
        public string ErrorMessage;

        /// <summary>
        /// True when at least one trackpoint has a heart rate.
        /// </summary>
        public bool FoundHeartRateData;

        /// <summary>
        /// The whole activity: its subEfficiency holds one segment per lap, in file order.
        /// </summary>
        public EfficiencySegment Efficiency = new EfficiencySegment();

        /// <summary>
        /// Reads the file. A file that is missing or can't be parsed leaves a message in
        /// ErrorMessage instead of throwing.
        /// </summary>
        public void ProcessFile(string filename, string shortname, int restingHR)
        {
            try {
                XDocument document = XDocument.Load(filename);
                EfficiencySegment activity = new EfficiencySegment();
                DateTime? pauseEnd = null;
                foreach (XElement lapElement in document.Root.Elements(tcx + "Activities").Elements(tcx + "Activity").Elements(tcx + "Lap")) {
                    EfficiencySegment lap = new EfficiencySegment();
                    // Each pause starts a new Track within its Lap, so no sample spans a pause; a new
                    // Lap's first Track carries on the time since the last pause.
                    foreach (XElement track in lapElement.Elements(tcx + "Track")) {
                        if (track != lapElement.Element(tcx + "Track")) pauseEnd = null;
                        XElement previous = null;
                        XElement previousPosition = null;
                        DateTime previousTime = DateTime.MinValue;
                        foreach (XElement point in track.Elements(tcx + "Trackpoint")) {
                            DateTime? time = (DateTime?)point.Element(tcx + "Time");
                            if (pauseEnd == null) pauseEnd = time;
                            double? heartRate = (double?)point.Element(tcx + "HeartRateBpm")?.Element(tcx + "Value");
                            if (heartRate != null) FoundHeartRateData = true;
                            if (time == null || heartRate == null) continue;
                            if (previous != null) {
                                EfficiencySegment sample = new EfficiencySegment(previous, previousPosition, point, (time.Value - previousTime).TotalSeconds, heartRate.Value, restingHR);
                                sample.secondsSincePause = (time.Value - pauseEnd.Value).TotalSeconds;
                                sample.cumulativeDistanceMetersGPS = activity.distanceMetersGPS + lap.distanceMetersGPS + sample.distanceMetersGPS;
                                lap.Add(sample);
                            }
                            previous = point;
                            previousPosition = point.Element(tcx + "Position") ?? previousPosition;
                            previousTime = time.Value;
                        }
                    }
                    activity.Add(lap);
                }
                Efficiency = activity;
            } catch (Exception ex) {
                ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// A part of an activity with its distances and heart beats: the activity, a lap, or one
        /// sample between two trackpoints.
        /// </summary>
        public class EfficiencySegment {
            /// <summary>
            /// For the activity its laps, for a lap its samples; null for a sample.
            /// </summary>
            public List<EfficiencySegment> subEfficiency = new List<EfficiencySegment>();
            public double distanceMetersGPS;
            public double distanceMetersFP;
            public double heartBeats;
            public double heartBeatsAboveResting;
            /// <summary>
            /// The activity's GPS distance up to the end of this sample.
            /// </summary>
            public double cumulativeDistanceMetersGPS;
            /// <summary>
            /// The altitude at the end of this sample, 0 where there is none.
            /// </summary>
            public double elevationAbs;
            public double secondsSincePause;

            public EfficiencySegment()
            {
            }

            /// <summary>
            /// The sample from trackpoint "from" to trackpoint "to", "seconds" apart, at the heart rate
            /// of "to". Its GPS distance runs from "fromPosition", the last position in its Track before
            /// "to", so none is lost over trackpoints that have none.
            /// </summary>
            public EfficiencySegment(XElement from, XElement fromPosition, XElement to, double seconds, double heartRate, int restingHR)
            {
                subEfficiency = null;
                XElement toPosition = to.Element(tcx + "Position");
                if (fromPosition != null && toPosition != null) {
                    distanceMetersGPS = GreatCircleMeters((double)fromPosition.Element(tcx + "LatitudeDegrees"), (double)fromPosition.Element(tcx + "LongitudeDegrees"),
                        (double)toPosition.Element(tcx + "LatitudeDegrees"), (double)toPosition.Element(tcx + "LongitudeDegrees"));
                }
                // The footpod's distance counts only while its sensor is present.
                double? fromDistance = (double?)from.Element(tcx + "DistanceMeters");
                double? toDistance = (double?)to.Element(tcx + "DistanceMeters");
                if ((string)to.Element(tcx + "SensorState") == "Present" && fromDistance != null && toDistance != null) {
                    distanceMetersFP = toDistance.Value - fromDistance.Value;
                }
                heartBeats = heartRate * seconds / 60;
                heartBeatsAboveResting = (heartRate - restingHR) * seconds / 60;
                elevationAbs = (double?)to.Element(tcx + "AltitudeMeters") ?? 0;
            }

            /// <summary>
            /// Adds a lap to the activity, or a sample to a lap, with its distances and beats.
            /// </summary>
            public void Add(EfficiencySegment segment)
            {
                subEfficiency.Add(segment);
                distanceMetersGPS += segment.distanceMetersGPS;
                distanceMetersFP += segment.distanceMetersFP;
                heartBeats += segment.heartBeats;
                heartBeatsAboveResting += segment.heartBeatsAboveResting;
            }

            /// <summary>
            /// The samples under this segment, in order: a lap's own, or every lap's for the activity.
            /// </summary>
            public List<EfficiencySegment> getAllSubEfficiencies()
            {
                List<EfficiencySegment> samples = new List<EfficiencySegment>();
                foreach (EfficiencySegment segment in subEfficiency) {
                    if (segment.subEfficiency == null) {
                        samples.Add(segment);
                    } else {
                        samples.AddRange(segment.getAllSubEfficiencies());
                    }
                }
                return samples;
            }

            /// <summary>
            /// 100,000 divided by the heart beats spent per mile, from the GPS or the footpod
            /// distance, and from the beats above resting or from every beat.
            /// </summary>
            public double Efficiency(bool gps, bool includeRestingBeats)
            {
                double miles = (gps ? distanceMetersGPS : distanceMetersFP) / 1609;
                double beats = includeRestingBeats ? heartBeats : heartBeatsAboveResting;
                return miles / beats * 100000;
            }

            /// <summary>
            /// The great-circle distance between two positions, in meters.
            /// </summary>
            private static double GreatCircleMeters(double lat1, double lon1, double lat2, double lon2)
            {
                double toRadians = Math.PI / 180;
                double dLat = (lat2 - lat1) * toRadians;
                double dLon = (lon2 - lon1) * toRadians;
                double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * toRadians) * Math.Cos(lat2 * toRadians) * Math.Pow(Math.Sin(dLon / 2), 2);
                return 6371000 * 2 * Math.Asin(Math.Sqrt(a));
            }
        }
    }
}
