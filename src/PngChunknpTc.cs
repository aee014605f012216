/*
 * Stores an image's nine-patch stretch insets and content padding in a PNG chunk, converting
 * between Insets values and a big-endian binary layout. CreateRawChunk writes three counts, four
 * padding words, two x cuts, two y cuts and nine color words. ParseFromRaw reads that layout back,
 * checks the counts and cut positions against the image size, and only then sets NinePatch and
 * Padding. Cuts are stored as offsets from the top-left, so Right and Bottom insets are turned
 * into image width or height minus the inset and back.
 */
namespace Norrarix.Pngcs.Chunks {
    public class PngChunknpTc : PngChunkSingle {
        // http://developer.android.com/reference/android/graphics/NinePatch.html#isNinePatchChunk(byte[])
        public const string ID = "npTc";
        public PngChunknpTc.Insets Padding { get; set; }
        public PngChunknpTc.Insets NinePatch { get; set; }

        /// <summary>
        /// Four edge distances, always in the order top, right, bottom, left, which ToArray,
        /// ToString and both list constructors keep.
        /// </summary>
        public struct Insets {
            public int Top;
            public int Right;
            public int Bottom;
            public int Left;

            public Insets(int top, int right, int bottom, int left) {
                this.Top = top;
                this.Right = right;
                this.Bottom = bottom;
                this.Left = left;
            }

            /// <summary>
            /// A null array or one with fewer than four items surfaces as an ArgumentException;
            /// items after the fourth are ignored.
            /// </summary>
            public Insets(params int[] insets) {
                try {
                    this.Top = insets[0];
                    this.Right = insets[1];
                    this.Bottom = insets[2];
                    this.Left = insets[3];
                } catch (System.Exception e) {
                    throw new System.ArgumentException("Inset initialisation parameters must be provided in the order top, right, bottom, left", "insets", e);
                }
            }

            public Insets(string insetstring) {
                try {
                    // Splitting on commas and braces with empty entries dropped turns "{1, 2, 3,
                    // 4}" into four numeric strings, so the output of ToString parses back to the
                    // same values.
                    string[] items = insetstring.Split(new char[] { ',', '{', '}' }, System.StringSplitOptions.RemoveEmptyEntries);
                    this.Top = System.Int32.Parse(items[0]);
                    this.Right = System.Int32.Parse(items[1]);
                    this.Bottom = System.Int32.Parse(items[2]);
                    this.Left = System.Int32.Parse(items[3]);
                } catch (System.Exception e) {
                    throw new System.ArgumentException("Inset initialisation string must be in the format { top, right, bottom, left }", "insetstring", e);
                }
            }

            public override string ToString() {
                return "{" + Top + ", " + Right + ", " + Bottom + ", " + Left + "}";
            }

            public int[] ToArray() {
                return new int[] { Top, Right, Bottom, Left };
            }
        }

        public PngChunknpTc(ImageInfo info) : base(ID, info) {
        }

        public override ChunkRaw CreateRawChunk() {
            // This value of 1 is written into every one of the nine color words below.
            int wasDivided = 1;
            int numXDivs = 0;
            int numYDivs = 0;

            int cols = ImgInfo.Cols;
            int rows = ImgInfo.Rows;

            // Padding is laid out left, right, top, bottom; ParseFromRaw maps the same positions
            // back.
            int[] padding = new int[4] { Padding.Left, Padding.Right, Padding.Top, Padding.Bottom };
            // With cols 100, NinePatch.Left 10 and Right 20, the cuts become {10, 80}.
            int[] xDivs = new int[2] { NinePatch.Left, cols - NinePatch.Right };
            int[] yDivs = new int[2] { NinePatch.Top, rows - NinePatch.Bottom };

            // With zero extra divs each count is 2, matching the two-element cut arrays the loops
            // below index by these counts.
            int numXDivsAndColors = numXDivs + 2;
            int numYDivsAndColors = numYDivs + 2;

            int numColors = 9;

            // data length 
            // 32 + numXDivsAndColors * 4 + numYDivsAndColors * 4 + numColors * 4 = 32 + 4 * ( numXDivsAndColors + numYDivsAndColors + numColors)
            int len = 32 + 4 * (numXDivsAndColors + numYDivsAndColors + numColors);
            // With counts 2, 2 and 9 the data is 32 + 4 * 13 = 84 bytes.
            byte[] b = new byte[len];

            // Byte 0 is left zero, which ParseFromRaw requires before it reads anything.
            b[1] = System.Convert.ToByte(numXDivsAndColors);
            b[2] = System.Convert.ToByte(numYDivsAndColors);
            b[3] = System.Convert.ToByte(numColors);

            // Bytes 4 to 11 stay zero.
            int offset = 12; // 4 wasDivided + 4 numXDivsAndColors + 4 numYDivsAndColors

            for (int i = 0; i < 4; i++) {
                System.Array.Copy(getBytes(padding[i]), 0, b, offset, 4);
                offset = offset + 4;
            }

            // Padding ends at 28, so these zero bytes bring the offset to 32: x cuts fill 32 to
            // 39, y cuts 40 to 47 and colors 48 to 83, ending exactly at len.
            offset += 4; // 4 unkown

            for (int i = 0; i < numXDivsAndColors; i++) {
                System.Array.Copy(getBytes(xDivs[i]), 0, b, offset, 4);
                offset = offset + 4;
            }

            for (int i = 0; i < numYDivsAndColors; i++) {
                System.Array.Copy(getBytes(yDivs[i]), 0, b, offset, 4);
                offset = offset + 4;
            }

            for (int i = 0; i < numColors; i++) {
                System.Array.Copy(getBytes(wasDivided), 0, b, offset, 4);
                offset = offset + 4;
            }

            ChunkRaw c = createEmptyChunk(len, true);
            c.Data = b;
            return c;
        }

        /// <summary>
        /// Insets is a struct, so both assignments copy the values rather than share them.
        /// </summary>
        public override void CloneDataFromRead(PngChunk other) {
            PngChunknpTc otherx = (PngChunknpTc)other;
            this.Padding = otherx.Padding;
            this.NinePatch = otherx.NinePatch;
        }

        public override PngChunk.ChunkOrderingConstraint GetOrderingConstraint() {
            return ChunkOrderingConstraint.AFTER_PLTE_BEFORE_IDAT;
        }

        public override void ParseFromRaw(ChunkRaw c) {
            // On any malformed input the method returns early and leaves NinePatch and Padding
            // unchanged.
            if (c.Data == null || c.Length < 4 || c.Length % 4 != 0 || c.Data[0] != 0)
                return;

            int xDivsSize = c.Data[1] & 0xFF;
            int yDivsSize = c.Data[2] & 0xFF;
            int colorsSize = c.Data[3] & 0xFF;

            // Counted in 4-byte words: eight header words plus one per entry, so a chunk written
            // by CreateRawChunk gives 8 + 2 + 2 + 9 = 21, which matches 84 / 4.
            int totalLength = 8 + xDivsSize + yDivsSize + colorsSize;
            if (totalLength != c.Data.Length / 4) {
                return; // The array is not as long as it should be, break out
            }

            int offset = 12;
            int[] paddings = new int[4];
            for (int i = 0; i < 4; i++) {
                // Padding words come back in the left, right, top, bottom order CreateRawChunk
                // used.
                paddings[i] = getInt(c.Data, offset);
                offset = offset + 4;
            }

            offset += 4; // 4 unkown

            int cols = ImgInfo.Cols;
            int rows = ImgInfo.Rows;

            int[] xDivs = new int[xDivsSize];
            for (int i = 0; i < xDivsSize; i++) {
                int value = getInt(c.Data, offset);
                // A cut must lie inside the image or on its far edge, where CreateRawChunk puts it
                // for a Right or Bottom of 0. If any cut falls outside it, parsing stops and
                // nothing is assigned.
                if (value < 0 || value > cols)
                    return; // Value is out of bounds, never on the image, break out
                xDivs[i] = value;
                offset = offset + 4;
            }

            int[] yDivs = new int[yDivsSize];
            for (int i = 0; i < yDivsSize; i++) {
                int value = getInt(c.Data, offset);
                if (value < 0 || value > rows)
                    return; // Value is out of bounds, never on the image, break out
                yDivs[i] = value;
                offset = offset + 4;
            }

            int[] colors = new int[colorsSize];
            for (int i = 0; i < colorsSize; i++) {
                colors[i] = getInt(c.Data, offset);
                offset = offset + 4;
            }

            // The second cut becomes an inset from the far edge again, so with cols 100 and xDivs
            // {10, 80}, Right is 100 - 80 = 20.
            this.NinePatch = new PngChunknpTc.Insets { Top = yDivs[0], Right = cols - xDivs[1], Bottom = rows - yDivs[1], Left = xDivs[0] };
            this.Padding = new PngChunknpTc.Insets { Top = paddings[2], Right = paddings[1], Bottom = paddings[3], Left = paddings[0] };
        }

        /// <summary>
        /// Combines four bytes most significant first into one big-endian integer.
        /// </summary>
        private int getInt(byte[] bytes, int offset) {
            return ((bytes[offset++] & 0xFF) << 24) | ((bytes[offset++] & 0xFF) << 16)
                | ((bytes[offset++] & 0xFF) << 8) | (bytes[offset++] & 0xFF);
        }

        private byte[] getBytes(int value) {
            // GetBytes follows the machine's byte order, so the reversal produces big-endian bytes
            // only on a little-endian machine.
            byte[] bytes = System.BitConverter.GetBytes(value);
            System.Array.Reverse(bytes); // networkorder
            return bytes;
        }
    }
}
