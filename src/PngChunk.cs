namespace Norrarix.Pngcs.Chunks {
    /// <summary>
    /// The base of every chunk: its type, the image it belongs to, and its conversion to and from
    /// the raw chunk.
    /// </summary>
    public abstract class PngChunk {
        public enum ChunkOrderingConstraint {
            AFTER_PLTE_BEFORE_IDAT
        }

        public string Id { get; }
        public ImageInfo ImgInfo { get; }

        protected PngChunk(string id, ImageInfo imgInfo) {
            this.Id = id;
            this.ImgInfo = imgInfo;
        }

        protected ChunkRaw createEmptyChunk(int len, bool alloc) {
            return new ChunkRaw(len, Id, alloc);
        }

        public abstract ChunkRaw CreateRawChunk();

        public abstract void ParseFromRaw(ChunkRaw c);

        public abstract void CloneDataFromRead(PngChunk other);

        public abstract ChunkOrderingConstraint GetOrderingConstraint();
    }
}
