/*
 * Builds list rows for a file browser, where each row shows the last segment of a path as text and
 * an icon docked to the left. The base class stores the full path and adds the name field, and
 * each subclass then adds one icon picked from an ImageCache set. FileView picks the icon from the
 * file extension, and FolderView and ParentFolderView each use their own folder icon set.
 */
using System;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;
using System.IO;

namespace AlneNex.SlimPasswords
{
    internal abstract class FileSystemView : FieldItemView
    {
        public FileSystemView(string fullName)
            : base(new Field[] { })
        {
            this.FullName = fullName;
            // With a BaseHeight of 24, this padding is 6 on each side.
            this.HorizontalPadding = this.VerticalPadding = ResourceCache.BaseHeight / 4;

            // Trailing separators are trimmed first, because Path.GetFileName returns an empty
            // string for a path that ends in one; for example, "\Storage\Docs\" becomes
            // "\Storage\Docs" and shows as "Docs".
            this.Fields.Add(new TextField(Path.GetFileName(fullName.TrimEnd(new char[] { '\\', '/' })))
            {
                Alignment = ContentAlignmentEx.Vcenter | ContentAlignmentEx.Left
            });
        }

        public string FullName { get; private set; }

        public string Folder { get; private set; }
    }

    internal class FileView : FileSystemView
    {
        public FileView(string fullName)
            : base(fullName)
        {
            // The extension is compared ignoring case, so "Vault.SKPS" also gets the password-file
            // icon.
            if (fullName.EndsWith(".skps", StringComparison.CurrentCultureIgnoreCase))
            {
                // The requested icon size is four-thirds of BaseHeight, so a BaseHeight of 24 asks
                // GetClosestImage for a 32-pixel image.
                this.Fields.Add(new ImageField(ResourceCache.GetClosestImage(ImageCache.PasswordFileImages, (ResourceCache.BaseHeight * 4 / 3)))
                {
                    Dock = DockStyle.Left,
                    Alignment = ContentAlignmentEx.Vcenter | ContentAlignmentEx.Left,
                    Margin = ResourceCache.BaseHeight
                });
            }
            else
            {
                this.Fields.Add(new ImageField(ResourceCache.GetClosestImage(ImageCache.FileImages, (ResourceCache.BaseHeight * 4 / 3)))
                {
                    Dock = DockStyle.Left,
                    Alignment = ContentAlignmentEx.Vcenter | ContentAlignmentEx.Left,
                    Margin = ResourceCache.BaseHeight
                });
            }
        }
    }

    internal abstract class BaseFolderView : FileSystemView
    {
        protected BaseFolderView(string fullName)
            : base(fullName)
        {
        }
    }

    internal class FolderView : BaseFolderView
    {
        public FolderView(string fullName)
            : base(fullName)
        {
            this.Fields.Add(new ImageField(ResourceCache.GetClosestImage(ImageCache.FolderImages, (ResourceCache.BaseHeight * 4 / 3)))
            {
                Dock = DockStyle.Left,
                Alignment = ContentAlignmentEx.Vcenter | ContentAlignmentEx.Left,
                Margin = ResourceCache.BaseHeight
            });
        }
    }

    internal class ParentFolderView : BaseFolderView
    {
        public ParentFolderView(string fullName)
            : base(fullName)
        {
            this.Fields.Add(new ImageField(ResourceCache.GetClosestImage(ImageCache.ParentFolderImages, (ResourceCache.BaseHeight * 4 / 3)))
            {
                Dock = DockStyle.Left,
                Alignment = ContentAlignmentEx.Vcenter | ContentAlignmentEx.Left,
                Margin = ResourceCache.BaseHeight
            });
        }
    }
}
