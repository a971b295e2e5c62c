/*
 * Checks that the 13 language dictionaries hold the same keys as en-US. It also checks that every
 * key looked up by a literal FindResource in C# or a DynamicResource in XAML is among them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace MessageCenterUI.Tests
{
    public class LanguageTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Walks up from the test output folder to the first parent holding src/Language. If no
        /// parent has it, Parent becomes null and the next check throws.
        /// </summary>
        private static string SourceFolder()
        {
            DirectoryInfo folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(folder.FullName, "src", "Language")))
            {
                folder = folder.Parent;
            }
            return Path.Combine(folder.FullName, "src");
        }

        private static SortedSet<string> Keys(string file)
        {
            // Keys are the x:Key attributes of the dictionary root's direct children.
            return new SortedSet<string>(XDocument.Load(file).Root.Elements().Select(entry => (string)entry.Attribute(Xaml + "Key")));
        }

        [Fact]
        public void EveryLanguageHoldsEveryKeyTheWindowLooksUp()
        {
            string source = SourceFolder();
            SortedSet<string> english = Keys(Path.Combine(source, "Language", "en-US.xaml"));
            string[] languages = Directory.GetFiles(Path.Combine(source, "Language"), "*.xaml");
            Assert.Equal(13, languages.Length);
            foreach (string language in languages)
            {
                Assert.Equal(english, Keys(language));
            }

            SortedSet<string> looked_up = new SortedSet<string>();
            foreach (string file in Directory.GetFiles(source, "*.cs", SearchOption.AllDirectories))
            {
                // Only literal string arguments match, so keys built at run time are not checked.
                foreach (Match match in Regex.Matches(File.ReadAllText(file), "FindResource\\(\"([^\"]+)\"\\)"))
                {
                    looked_up.Add(match.Groups[1].Value);
                }
            }
            foreach (string file in Directory.GetFiles(source, "*.xaml", SearchOption.AllDirectories))
            {
                // StaticResource references and keys with non-word characters are not collected.
                foreach (Match match in Regex.Matches(File.ReadAllText(file), "\\{DynamicResource (\\w+)\\}"))
                {
                    looked_up.Add(match.Groups[1].Value);
                }
            }
            Assert.NotEmpty(looked_up);
            // Every language equals en-US, so checking against English covers them all.
            Assert.Empty(looked_up.Except(english));
        }
    }
}
