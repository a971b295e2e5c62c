/*
 * Document tip model that extends TipsBase with transfer progress, an index, a timestamp, image
 * and file paths, origin text and icon, and a frozen file-type icon bitmap. It is filled in one of
 * three ways: a reflective copy from another DocMessage, a full copy from DocMessage_IPC that
 * unmarshals close options and derives the icon, or an update that refreshes only the document
 * fields and the icon. The icon never comes from the IPC data itself; both IPC paths look it up
 * with UICommonTools from FilePath.
 */
using System;
using System.Collections.Generic;
using MessageCenterUI.ViewModel;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;
using MessageCenterUI.Common;

namespace MessageCenterUI.Model
{
    public class DocMessage : TipsBase
    {
        #region Member
        private UInt32 progress;
        private int index;
        private Int64 docTimestamp;
        private string imagePath;
        private string filePath;
        private string origin;
        private string originIcon;
        private BitmapSource fileIcon;
        #endregion
        #region get& set
        public UInt32 Progress
        {
            get { return progress; }
            set { progress = value; OnPropertyChanged("Progress"); }
        }
        public int Index
        {
            get { return index; }
            set { index = value; OnPropertyChanged("Index"); }
        }
        public Int64 DocTimestamp
        {
            get { return docTimestamp; }
            set { docTimestamp = value; OnPropertyChanged("DocTimestamp"); }
        }
        public string ImagePath
        {
            get { return imagePath; }
            set { imagePath = value; OnPropertyChanged("ImagePath"); }
        }
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; OnPropertyChanged("FilePath"); }
        }
        public string Origin
        {
            get { return origin; }
            set { origin = value; OnPropertyChanged("Origin"); }
        }
        public string OriginIcon
        {
            get { return originIcon; }
            set { originIcon = value; OnPropertyChanged("OriginIcon"); }
        }
        public BitmapSource FileIcon
        {
            get { return fileIcon; }
            // Freeze is called on the stored bitmap, so the value must not be null. A frozen
            // BitmapSource is read-only and can be read from threads other than the one that
            // created it.
            set { fileIcon = value; FileIcon.Freeze(); OnPropertyChanged("FileIcon"); }
        }
        #endregion
        #region Function
        public void CopyFromDocMessage(DocMessage message)
        {
            // Inherited TipsBase properties are included in this reflective copy.
            foreach (var item in typeof(DocMessage).GetProperties())
            {
                string property_name = item.Name;
                PropertyInfo info = typeof(DocMessage).GetProperty(property_name, BindingFlags.Public | BindingFlags.Instance);
                info.SetValue(this, info.GetValue(message));
            }
        }
        public void CopyFromDocMessage_IPC(ConstDefine.DocMessage_IPC message)
        {
            // Reset so the CloseOption case appends to an empty list.
            CloseOption = new List<string>();
            foreach (var item in typeof(DocMessage).GetProperties())
            {
                string property_name = item.Name;
                switch (property_name)
                {
                    case "CloseOption":
                        for (int i = 0; i < message.CloseOptionLength; i++ )
                        {
                            string tmp = Marshal.PtrToStringUni(message.CloseOption[i]);
                            CloseOption.Add(tmp);
                        }
                        break;
                    case "FileIcon":
                        // The icon is derived from the struct's FilePath, not from this object's
                        // property. It therefore does not depend on whether FilePath has already
                        // been set here in the reflection order.
                        FileIcon = UICommonTools.GetIconImageByFileName(message.FilePath);
                        break;
                    // Every other property, inherited ones included, needs a same-named public
                    // field on DocMessage_IPC, or info_msg is null and SetValue throws.
                    default:
                        {
                            PropertyInfo info = typeof(DocMessage).GetProperty(property_name, BindingFlags.Public | BindingFlags.Instance);
                            FieldInfo info_msg = typeof(ConstDefine.DocMessage_IPC).GetField(property_name, BindingFlags.Public | BindingFlags.Instance);
                            info.SetValue(this, info_msg.GetValue(message));
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Leaves TipsBase properties untouched and rebuilds the icon from the new FilePath so that
        /// it follows a changed path.
        /// </summary>
        public void CopyFromDocUpdate_IPC(ConstDefine.DocUpdate_IPC message)
        {
            Progress = message.Progress;
            Index = message.Index;
            DocTimestamp = message.DocTimestamp;
            ImagePath = message.ImagePath;
            FilePath = message.FilePath;
            Origin = message.Origin;
            OriginIcon = message.OriginIcon;
            FileIcon = UICommonTools.GetIconImageByFileName(message.FilePath);
        }
        #endregion
    }
}
