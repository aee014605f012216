namespace Norrarix.Pngcs {
    /// <summary>
    /// The size of an image: Cols pixels in each row, and Rows rows.
    /// </summary>
    public class ImageInfo {
        public int Cols { get; }
        public int Rows { get; }

        public ImageInfo(int cols, int rows) {
            this.Cols = cols;
            this.Rows = rows;
        }
    }
}
