/*
 * Checks that the instance EVRAFENParser and the static Parser each format a record into an
 * escaped frame, parse it back to the same ID and payload, and refuse it after one byte changes.
 * Each parser is reused for both passes, so Reset comes between them.
 */
using Evrafen;
using Evrafen.Connection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorriLix.Tests
{
    public class FrameTests
    {
        // ID 0x05, payload 0x11 0x03: the 0x11 goes out escaped and comes back whole.
        static readonly byte[] Record = { 0x05, 0x11, 0x03 };

        [Fact]
        public void EvrafenParserRoundTripsAnEscapedRecordAndRejectsABadChecksum()
        {
            EVRAFENParser p = new EVRAFENParser();
            p.Format(Record, 3);
            byte[] frame = new byte[p.RecordOutLength];
            System.Array.Copy(p.RecordOut, frame, frame.Length);
            Assert.Equal(new byte[] { 0x11, 0x12, 0x05, 0x11, 0x14, 0x03, 0x17, 0x11, 0x13 }, frame);

            foreach (byte b in frame) p.Process(b);
            Assert.True(p.RecordComplete());
            Assert.Equal(0x05, p.RecordID);
            // The length counts the two payload bytes plus the trailing checksum byte, which
            // RecordData also holds at index 2.
            Assert.Equal(3u, p.RecordLength);
            Assert.Equal(new byte[] { 0x11, 0x03, 0x17 }, new[] { p.RecordData[0], p.RecordData[1], p.RecordData[2] });

            p.Reset();
            // Byte 6 of the frame came back as that trailing byte, so flipping it must leave no
            // complete record and a length of 0.
            frame[6] ^= 0x01;
            foreach (byte b in frame) p.Process(b);
            Assert.False(p.RecordComplete());
            Assert.Equal(0u, p.RecordLength);
        }

        [Fact]
        public void StaticParserRoundTripsAnEscapedRecordAndRejectsABadChecksum()
        {
            // Clears whatever state the static parser kept from earlier use.
            Parser.Reset();
            Parser.Format(Record, 3);
            byte[] frame = new byte[Parser.RecordOutLength];
            System.Array.Copy(Parser.RecordOut, frame, frame.Length);
            foreach (byte b in frame) Parser.Process(b);
            Assert.True(Parser.RecordComplete());
            Assert.Equal(0x05, Parser.RecordID);
            Assert.Equal(new byte[] { 0x11, 0x03 }, new[] { Parser.RecordData[0], Parser.RecordData[1] });

            Parser.Reset();
            frame[6] ^= 0x01;
            foreach (byte b in frame) Parser.Process(b);
            Assert.False(Parser.RecordComplete());
        }
    }
}
