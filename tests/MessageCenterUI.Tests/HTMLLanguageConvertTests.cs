/*
 * Checks how GetHTMLFromString splits tagged text into style runs. The tags b, i and a set bold,
 * italic and hypelink, c#RRGGBB sets a colour and fN sets a font size, and tags nest.
 */
using System.Collections.Generic;
using System.Linq;
using MessageCenterUI.Common;
using Xunit;

namespace MessageCenterUI.Tests
{
    public class HTMLLanguageConvertTests
    {
        private static string[] Runs(List<HTML_FONT_STYLE> runs)
        {
            return runs.Select(run => run.content).ToArray();
        }

        [Fact]
        public void TextWithoutTagsOrAfterTheLastTagIsKept()
        {
            HTML_FONT_STYLE plain = Assert.Single(HTMLLanguageConvert.GetHTMLFromString("Plain text"));
            Assert.Equal("Plain text", plain.content);
            Assert.False(plain.bold);

            List<HTML_FONT_STYLE> runs = HTMLLanguageConvert.GetHTMLFromString("Hello <b>world</b> end");
            // Text before, between and after tags becomes its own run with default styles.
            Assert.Equal(new[] { "Hello ", "world", " end" }, Runs(runs));
            Assert.Equal(new[] { false, true, false }, runs.Select(run => run.bold));
        }

        [Fact]
        public void ColourKeepsItsHexDigitC()
        {
            Assert.Equal(0x3366CC, Assert.Single(HTMLLanguageConvert.GetHTMLFromString("<c#3366CC>blue</c>")).color);
            // The tag letter c also occurs here as a hex digit, and all six digits must still be
            // read, giving 0xCCCCCC.
            Assert.Equal(0xCCCCCC, Assert.Single(HTMLLanguageConvert.GetHTMLFromString("<c#CCCCCC>grey</c>")).color);
        }

        [Fact]
        public void SizeTagGivesItsNumberAndOtherTextThrows()
        {
            List<HTML_FONT_STYLE> runs = HTMLLanguageConvert.GetHTMLFromString("<f16>Big</f> small");
            Assert.Equal(new[] { "Big", " small" }, Runs(runs));
            // Text outside a size tag gets font 0. A size that is not a number throws
            // FormatException.
            Assert.Equal(new[] { 16, 0 }, runs.Select(run => run.font));
            Assert.Throws<System.FormatException>(() => HTMLLanguageConvert.GetHTMLFromString("<fbig>Big</f>"));
        }

        [Fact]
        public void UnclosedTagIsSkippedAndClosedTagsStillApply()
        {
            // The unclosed b applies to nothing, not even the text after it, while the closed i
            // still applies.
            List<HTML_FONT_STYLE> runs = HTMLLanguageConvert.GetHTMLFromString("<i>slanted</i> and <b>open");
            Assert.Equal(new[] { "slanted", " and ", "open" }, Runs(runs));
            Assert.Equal(new[] { true, false, false }, runs.Select(run => run.italic));
            Assert.All(runs, run => Assert.False(run.bold));
        }

        [Fact]
        public void NestedTagsCombine()
        {
            // The outer f14 reaches all three runs, b covers the inner two, and a covers only the
            // last.
            List<HTML_FONT_STYLE> runs = HTMLLanguageConvert.GetHTMLFromString("<f14>big <b>bold <a>link</a></b></f>");
            Assert.Equal(new[] { "big ", "bold ", "link" }, Runs(runs));
            Assert.All(runs, run => Assert.Equal(14, run.font));
            Assert.Equal(new[] { false, true, true }, runs.Select(run => run.bold));
            Assert.Equal(new[] { false, false, true }, runs.Select(run => run.hypelink));
        }
    }
}
