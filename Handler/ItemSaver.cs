/*
 * Gives each resource type its own typed save method. Every method forwards its item to
 * ProgressMessenger.Spn with one fixed AppSettings default name and one ItemKind, so all eight
 * share a single save path and differ only in those two arguments.
 */
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    internal class ItemSaver
    {
        /// <summary>
        /// Each save pairs its item with one AppSettings folder and one ItemKind. Changing a pair
        /// changes where that item type is written.
        /// </summary>
        internal static void SaveItemType1(FileItem item)
        {
            ProgressMessenger.Spn(item, AppSettings.DefaultPageName, ItemKind.A);
        }

        internal static void SaveItemType2(CssFile item)
        {
            ProgressMessenger.Spn(item, AppSettings.DefaultStyleName, ItemKind.B);
        }

        internal static void SaveItemType3(EmbedElement item)
        {
            // Scripts are tagged ItemKind.Js, the same kind ResourceCollector uses when it
            // downloads scripts, while the other seven types use single-letter kinds.
            ProgressMessenger.Spn(item, AppSettings.DefaultScriptName, ItemKind.Js);
        }

        internal static void SaveItemType4(PictureRecord item)
        {
            ProgressMessenger.Spn(item, AppSettings.DefaultImageName, ItemKind.D);
        }

        internal static void SaveItemType5(BackgroundImageItem item)
        {
            ProgressMessenger.Spn(item, AppSettings.DefaultBackgroundImageName, ItemKind.E);
        }

        internal static void SaveItemType6(FontRecord item)
        {
            ProgressMessenger.Spn(item, AppSettings.DefaultFontName, ItemKind.F);
        }

        internal static void SaveItemType7(FlashRecord item)
        {
            ProgressMessenger.Spn(item, AppSettings.DefaultFlashName, ItemKind.G);
        }

        internal static void SaveItemType8(DownloadFile item)
        {
            // Generic download files use DefaultFileName with ItemKind.H.
            ProgressMessenger.Spn(item, AppSettings.DefaultFileName, ItemKind.H);
        }
    }
}
