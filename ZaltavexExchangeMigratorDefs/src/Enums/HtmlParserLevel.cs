/*
 * Selects how HTML is parsed: the inbuilt parser, a native parser, or none.
 */
namespace Zaltavex.ExchangeMigratorDefs.Enums
{
  public enum HtmlParserLevel
  {
    InbuiltParser,
    NativeParser,
    NoParser
  }
}
