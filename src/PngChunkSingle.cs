namespace Norrarix.Pngcs.Chunks {
    /// <summary>
    /// A chunk of a type that stands at most once in a file.
    /// </summary>
    public abstract class PngChunkSingle : PngChunk {
        protected PngChunkSingle(string id, ImageInfo imgInfo) : base(id, imgInfo) {
        }
    }
}
