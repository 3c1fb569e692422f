/*
 * Plain data item with string id, text, description and image file name.
 */
namespace TelviVia
{
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public string ImageFilename { get; set; }
    }
}
