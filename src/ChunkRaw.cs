namespace Norrarix.Pngcs.Chunks {
    /// <summary>
    /// A chunk as it is stored: its four-letter type, the length of its data and the data itself.
    /// </summary>
    public class ChunkRaw {
        public int Length { get; }
        public string Id { get; }
        public byte[] Data { get; set; }

        public ChunkRaw(int len, string id, bool alloc) {
            this.Length = len;
            this.Id = id;
            if (alloc)
                this.Data = new byte[len];
        }
    }
}
