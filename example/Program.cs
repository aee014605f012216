namespace Norrarix.Pngcs.Example {
    /// <summary>
    /// Usage: cols rows padding ninepatch, e.g. 100 50 "{1, 2, 3, 4}" "{10, 20, 5, 10}".
    /// Encodes the insets into an npTc raw chunk, prints it, then parses it back.
    /// </summary>
    public static class Program {
        public static void Main(string[] args) {
            ImageInfo info = new ImageInfo(System.Int32.Parse(args[0]), System.Int32.Parse(args[1]));
            Chunks.PngChunknpTc chunk = new Chunks.PngChunknpTc(info);
            chunk.Padding = new Chunks.PngChunknpTc.Insets(args[2]);
            chunk.NinePatch = new Chunks.PngChunknpTc.Insets(args[3]);

            Chunks.ChunkRaw raw = chunk.CreateRawChunk();
            System.Console.WriteLine("Id: " + raw.Id);
            System.Console.WriteLine("Length: " + raw.Length);
            System.Console.WriteLine("Data: " + System.Convert.ToHexString(raw.Data));

            Chunks.PngChunknpTc read = new Chunks.PngChunknpTc(info);
            read.ParseFromRaw(raw);
            System.Console.WriteLine("Padding: " + read.Padding);
            System.Console.WriteLine("NinePatch: " + read.NinePatch);
        }
    }
}
