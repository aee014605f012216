/*
 * Tests for round-tripping npTc chunks on a 100 by 50 image. Encode builds one fixed chunk and
 * Word reads its data back as 32-bit words; the tests check the encoded layout, decoding,
 * rejection of bad blocks, copying between chunks, and the Insets helper type.
 */
namespace Norrarix.Pngcs.Chunks.Tests {
    public class PngChunknpTcTests {
        private static readonly ImageInfo Info = new ImageInfo(100, 50);

        private static PngChunknpTc Chunk(PngChunknpTc.Insets padding, PngChunknpTc.Insets ninePatch) {
            return new PngChunknpTc(Info) { Padding = padding, NinePatch = ninePatch };
        }

        private static ChunkRaw Encode() {
            return Chunk(new PngChunknpTc.Insets(1, 2, 3, 4), new PngChunknpTc.Insets(10, 20, 5, 10)).CreateRawChunk();
        }

        /// <summary>
        /// Returns the big-endian 32-bit word that starts at byte 4 * index, so index 3 covers
        /// bytes 12 to 15.
        /// </summary>
        private static int Word(byte[] data, int index) {
            return System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(System.MemoryExtensions.AsSpan(data, 4 * index));
        }

        [Xunit.Fact]
        public void EncodesInsetsIntoRawChunk() {
            ChunkRaw raw = Encode();

            Xunit.Assert.Equal("npTc", raw.Id);
            // 84 bytes is 21 words, the last being index 20.
            Xunit.Assert.Equal(84, raw.Length);
            Xunit.Assert.Equal(84, raw.Data.Length);
            // Byte 3 holds 9, matching the nine words 12 to 20 checked below.
            Xunit.Assert.Equal(new byte[] { 0, 2, 2, 9 }, raw.Data[0..4]);
            Xunit.Assert.Equal(new[] { 4, 2, 1, 3 }, new[] { Word(raw.Data, 3), Word(raw.Data, 4), Word(raw.Data, 5), Word(raw.Data, 6) });
            // 80 is 100 - 20 and 45 is 50 - 5, so two of these words are the image size minus a
            // nine-patch inset; 10 and 10 are stored unchanged.
            Xunit.Assert.Equal(new[] { 10, 80, 10, 45 }, new[] { Word(raw.Data, 8), Word(raw.Data, 9), Word(raw.Data, 10), Word(raw.Data, 11) });
            for (int i = 12; i < 21; i++)
                Xunit.Assert.Equal(1, Word(raw.Data, i));
            Xunit.Assert.Equal(PngChunk.ChunkOrderingConstraint.AFTER_PLTE_BEFORE_IDAT, new PngChunknpTc(Info).GetOrderingConstraint());
        }

        [Xunit.Fact]
        public void DecodesRawChunkBackIntoInsets() {
            PngChunknpTc read = new PngChunknpTc(Info);
            read.ParseFromRaw(Encode());

            Xunit.Assert.Equal(new PngChunknpTc.Insets(1, 2, 3, 4), read.Padding);
            Xunit.Assert.Equal(new PngChunknpTc.Insets(10, 20, 5, 10), read.NinePatch);

            // Decodes into the same instance again, so NinePatch must be replaced; the zero insets
            // give cuts at 100 and 50, the image edges.
            read.ParseFromRaw(Chunk(new PngChunknpTc.Insets(1, 2, 3, 4), new PngChunknpTc.Insets(10, 0, 0, 10)).CreateRawChunk());
            Xunit.Assert.Equal(new PngChunknpTc.Insets(10, 0, 0, 10), read.NinePatch);
        }

        [Xunit.Fact]
        public void MalformedBlockLeavesInsetsAsTheyWere() {
            ChunkRaw nonzeroFirstByte = Encode();
            nonzeroFirstByte.Data[0] = 1;
            ChunkRaw countsOffLength = Encode();
            // Lowering the count from 9 to 8 no longer fits the 84-byte length.
            countsOffLength.Data[3] = 8;
            // An inset of 150 is larger than both 100 and 50, so its cut falls outside the image.
            ChunkRaw cutOutsideImage = Chunk(new PngChunknpTc.Insets(1, 2, 3, 4), new PngChunknpTc.Insets(10, 20, 5, 150)).CreateRawChunk();

            foreach (ChunkRaw raw in new[] { nonzeroFirstByte, countsOffLength, cutOutsideImage }) {
                // Distinct starting values show that a rejected block leaves both properties
                // exactly as they were.
                PngChunknpTc read = Chunk(new PngChunknpTc.Insets(7, 7, 7, 7), new PngChunknpTc.Insets(6, 6, 6, 6));
                read.ParseFromRaw(raw);
                Xunit.Assert.Equal(new PngChunknpTc.Insets(7, 7, 7, 7), read.Padding);
                Xunit.Assert.Equal(new PngChunknpTc.Insets(6, 6, 6, 6), read.NinePatch);
            }
        }

        [Xunit.Fact]
        public void CopiesDataFromReadChunk() {
            PngChunknpTc read = new PngChunknpTc(Info);
            read.ParseFromRaw(Encode());
            PngChunknpTc copy = new PngChunknpTc(Info);
            copy.CloneDataFromRead(read);

            Xunit.Assert.Equal(new PngChunknpTc.Insets(1, 2, 3, 4), copy.Padding);
            Xunit.Assert.Equal(new PngChunknpTc.Insets(10, 20, 5, 10), copy.NinePatch);
        }

        [Xunit.Fact]
        public void MakesAndShowsInsets() {
            PngChunknpTc.Insets insets = new PngChunknpTc.Insets("{1, 2, 3, 4}");

            Xunit.Assert.Equal(insets, new PngChunknpTc.Insets("1,2,3,4"));
            Xunit.Assert.Equal("{1, 2, 3, 4}", insets.ToString());
            Xunit.Assert.Equal(new[] { 1, 2, 3, 4 }, insets.ToArray());
            // Extra array entries are ignored; fewer than four throw.
            Xunit.Assert.Equal(new[] { 1, 2, 3, 4 }, new PngChunknpTc.Insets(new[] { 1, 2, 3, 4, 5 }).ToArray());
            Xunit.Assert.Throws<System.ArgumentException>(() => new PngChunknpTc.Insets(new[] { 1, 2, 3 }));
            Xunit.Assert.Throws<System.ArgumentException>(() => new PngChunknpTc.Insets("{1, 2, 3}"));
            Xunit.Assert.Throws<System.ArgumentException>(() => new PngChunknpTc.Insets("{a, b, c, d}"));
        }
    }
}
