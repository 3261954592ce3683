/*
 * Switches G.Language between German and English and checks that the texts in Language.Instance,
 * the German check and the manual name follow each switch. The finally block puts English back so
 * that other tests see the usual texts.
 */
using System.Linq;
using AbFlexTrans;
using AbSettings;
using MovieCut.Utils;
using Xunit;

namespace MovieCut.Tests
{
    [Collection("Settings")]
    public class LanguageTests
    {
        [Fact]
        public void SwitchingTheLanguageChangesTheTexts()
        {
            LanguageInfo[] languages = G.GetLanguages().ToArray();
            // Single throws unless exactly one language has that culture name.
            LanguageInfo english = languages.Single(l => l.LanguageCultureName == "en");
            LanguageInfo german = languages.Single(l => l.LanguageCultureName == "de");
            try
            {
                G.Language = german;
                Assert.Equal("Wählen Sie eine Videodatei aus", Language.Instance.FileDialogTitle);
                Assert.True(Language.Instance.IsGerman());

                G.Language = english;
                Assert.Equal("Select a video file", Language.Instance.FileDialogTitle);
                Assert.Equal("Manual_en.pdf", Language.Instance.GetManualName());
            }
            finally
            {
                G.Language = english;
            }
        }
    }
}
