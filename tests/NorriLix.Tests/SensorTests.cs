/*
 * Checks how Sensor and SensorCommand decode records from the link. A Sensor connects to a
 * Loopback server, turns each measure record into a MeasureData stamped with its id and address,
 * and raises one DetectData. When the server goes away, the Portal reports itself disconnected.
 * SensorCommand parses a sensor list buffer, keeps only whole records when the buffer is cut
 * short, and LoadList fills in generated entries.
 */
using System.Collections.Generic;
using System.Reflection;
using Evrafen;
using Evrafen.Connection;
using Xunit;

namespace NorriLix.Tests
{
    public class SensorTests
    {
        [Fact]
        public void SensorTurnsMeasureRecordsIntoStampedReadingsAndOneDetection()
        {
            using (Loopback server = new Loopback())
            {
                Sensor s = new Sensor(7, "127.0.0.1", "00-11-22-33-44-55", "Lobby", "Front");
                List<MeasureData> measures = new List<MeasureData>();
                List<DetectData> detects = new List<DetectData>();
                // The events may fire on the receive thread, so the lists are locked here and in
                // the Pump predicate.
                s.OnMeasureData += (o, md) => { lock (measures) measures.Add(md); };
                s.OnDetectData += (o, d) => { lock (detects) detects.Add(d); };

                Assert.True(s.Connect());
                Loopback.Pump(server.Accepted);
                server.Send(Sensor.ID_MEASURE, Loopback.Measure(850, 120, 100));
                server.Send(Sensor.ID_MEASURE, Loopback.Measure(851, 100, 100));
                server.Send(Sensor.ID_MEASURE, Loopback.Measure(852, 99, 100));
                // All three records must arrive before the server is disposed, or some could be
                // lost with the link.
                Loopback.Pump(() => { lock (measures) return measures.Count == 3; });

                // The sensor going away marks its link closed, so the receive loop idles.
                Portal port = (Portal)typeof(Sensor).GetField("Port", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
                server.Dispose();
                Loopback.Pump(() => !port.Connected);
                Assert.Equal("NorriLix Has Disconnected.", port.StatusString);
                s.Disconnect();

                Assert.All(measures, md => { Assert.Equal(7, md.id); Assert.Equal("00-11-22-33-44-55", md.address); });
                Assert.Equal(new ushort[] { 850, 851, 852 }, measures.ConvertAll(md => md.frequency).ToArray());
                Assert.Equal(new ushort[] { 120, 100, 99 }, measures.ConvertAll(md => md.reading).ToArray());
                // With threshold 100, only one detection is raised across readings 120, 100 and
                // 99, and it is reported at 851.
                DetectData dd = Assert.Single(detects);
                Assert.Equal(7, dd.id);
                Assert.Equal(851, dd.frequency);
                Assert.Equal(100.0, dd.threshold);
            }
        }

        [Fact]
        public void SensorCommandLoadsTheListKeepsWholeRecordsOfATruncatedOneAndLoadListFills()
        {
            Settings.Port = 1;
            SensorCommand sc = new SensorCommand();
            byte[] list = Loopback.SensorList("Lobby", "Hall");

            sc.Load(list, list.Length);
            Assert.Equal(2, sc.GetCount());
            Assert.Equal("Hall", sc.GetName(1));
            Assert.Equal("desc 1", sc.GetDesc(1));
            Assert.Equal("00-1A-2B-3C-4D-01", sc.GetAddress(1));
            Assert.Equal("127.0.0.3", sc.GetIp(1));

            // One byte short cuts off the last record, so only Lobby is kept.
            sc.Load(list, list.Length - 1);
            Assert.Equal(1, sc.GetCount());
            Assert.Equal("Lobby", sc.GetName(0));
            sc.Shutdown();

            // After Shutdown, LoadList(3) replaces the list with three generated entries instead
            // of parsed ones.
            sc.LoadList(3);
            Assert.Equal(3, sc.GetCount());
            Assert.Equal("BETA1", sc.GetName(2));
            Assert.Equal("FILLER", sc.GetDesc(2));
            Assert.Equal("0.0.0.0", sc.GetIp(2));
        }
    }
}
