/*
 * Plain data holder pairing two settable strings, with no behavior or validation.
 */
namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    public class TourneyListClass
    {
        public string HeaderName { get; set; }
        public string Value { get; set; }
    }
}
