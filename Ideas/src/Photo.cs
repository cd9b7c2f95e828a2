/*
 * File, directory and image helpers that take application-relative paths and map them to disk
 * through GetLocal. Most of them swallow I/O errors, so a failed create, move, write or delete
 * leaves no trace. GetLocal also creates the parent folder of every path it maps, so even
 * FileExists or FileRead can create directories. The image methods load with System.Drawing,
 * compute a source rectangle and an output size for a crop or scale mode, draw into a new Bitmap,
 * and always save as JPEG whatever the target's extension.
 */
using System;
using System.IO;
using System.Web;
using System.Drawing;
using System.Threading;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Ideas
{
    public class Photo
    {
        #region 目录操作

        /// <summary>
        /// 创建目录
        /// </summary>
        public static void DirectoryCreate(string Virual)
        {
            // GetLocal has already made the parent folder; this step creates the mapped folder
            // itself, and any failure is ignored.
            string Path = GetLocal(Virual);

            if (!Directory.Exists(Path))
            {
                try
                {
                    Directory.CreateDirectory(Path);
                }
                catch { }
            }
        }
        /// <summary>
        /// 移动目录
        /// </summary>
        public static void DirectoryMove(string sVirual, string tVirual)
        {
            string sPath = GetLocal(sVirual);
            string tPath = GetLocal(tVirual);

            // Moves only when the source exists and the target does not. A failed attempt is
            // retried once after 200 ms, and a second failure is ignored.
            if (Directory.Exists(sPath) && !Directory.Exists(tPath))
            {
                try
                {
                    Directory.Move(sPath, tPath);
                }
                catch
                {
                    Thread.Sleep(200);
                    try
                    {
                        Directory.Move(sPath, tPath);
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// 删除目录
        /// </summary>
        public static void DirectoryDelete(string Virual)
        {
            string Path = GetLocal(Virual);

            // Deletes recursively, contents included; any error is swallowed.
            if (Directory.Exists(Path))
            {
                try
                {
                    Directory.Delete(Path, true);
                }
                catch { }
            }
        }

        #endregion
        #region 文件及目录公用操作

        /// <summary>
        /// 获取路径全名
        /// </summary>
        public static string GetLocal(string Virual)
        {
            // Maps a virtual path with Server.MapPath and, as a side effect, creates its parent
            // folder if it is missing, ignoring failures. For example, asking only for the path of
            // "~/uploads/a.jpg" still creates the uploads folder.
            string Path = HttpContext.Current.Server.MapPath(Virual);
            try
            {
                FileInfo File = new FileInfo(Path);
                if (!Directory.Exists(File.DirectoryName))
                    Directory.CreateDirectory(File.DirectoryName);
            }
            catch { }
            return Path;
        }
        /// <summary>
        /// 获取文件全名
        /// </summary>
        public static string GetFullname(string Filename)
        {
            try
            {
                // Returns the last path segment with its extension, and "" for a path FileInfo
                // rejects.
                FileInfo File = new FileInfo(Filename);
                return File.Name;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 获取文件扩展名
        /// </summary>
        public static string GetExtension(string Filename)
        {
            try
            {
                // The extension keeps its dot, such as ".jpg", which is the form MakeNewFilename
                // appends. An invalid path gives "".
                FileInfo File = new FileInfo(Filename);
                return File.Extension;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 获取文件最后更新时间
        /// </summary>
        public static DateTime GetWriteDate(string Filename)
        {
            try
            {
                // Only an exception from FileInfo falls back to the current time.
                FileInfo File = new FileInfo(Filename);
                return File.LastWriteTime;
            }
            catch { return DateTime.Now; }
        }
        /// <summary>
        /// 获取文件大小
        /// </summary>
        public static long GetLength(string Filename)
        {
            try
            {
                // Length throws for a missing file, so missing and unreadable files both report 0,
                // the same as an empty file.
                FileInfo File = new FileInfo(Filename);
                return File.Length;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 获取文件尺寸
        /// </summary>
        public static Size GetSize(string Filename)
        {
            try
            {
                // FromFile keeps the file locked while the Image lives, so it is disposed right
                // after the size is read. A missing file or one that is not an image gives 0×0.
                Image Photo   = Image.FromFile(Filename);
                Size PhotoSize = Photo.Size;
                Photo.Dispose();
                return PhotoSize;
            }
            catch
            {
                return new Size(0, 0);
            }
        }
        /// <summary>
        /// 生成新名称
        /// </summary>
        public static string MakeNewFilename(string Extension)
        {
            // Builds a GUID in its 36-character hyphenated form plus the extension, so Extension
            // should include its dot. For example, ".png" gives a 40-character name.
            Guid guid = Guid.NewGuid();
            return guid + Extension;
        }

        #endregion
        #region 文件操作

        /// <summary>
        /// 文件是否存在
        /// </summary>
        public static bool FileExists(string Virual)
        {
            // Maps through GetLocal, so checking for a file in a missing folder creates that
            // folder.
            string Path = GetLocal(Virual);
            return File.Exists(Path);
        }
        /// <summary>
        /// 创建文件
        /// </summary>
        public static void FileWrite(string Virual, string Content)
        {
            string Path      = GetLocal(Virual);
            string Directory = System.IO.Directory.GetParent(Path).FullName;
            try
            {
                // Overwrites any existing file, because append is false, and writes GB2312 text;
                // write failures are swallowed.
                StreamWriter Output = new StreamWriter(Path, false, System.Text.Encoding.GetEncoding("gb2312"));
                Output.Write(Content);
                Output.Close();
            }
            catch { }
        }
        /// <summary>
        /// 创建文件
        /// </summary>
        public static void FileWrite(string Virual, string Content, System.Text.Encoding Encod)
        {
            string Path      = GetLocal(Virual);
            string Directory = System.IO.Directory.GetParent(Path).FullName;
            try
            {
                // Same as the GB2312 overload but with the caller's encoding, which also decides
                // whether a byte-order mark is written.
                StreamWriter Output = new StreamWriter(Path, false, Encod);
                Output.Write(Content);
                Output.Close();
            }
            catch { }
        }
        /// <summary>
        /// 移动文件
        /// </summary>
        public static void FileMove(string SVirual, string TVirual)
        {
            string SPath = GetLocal(SVirual);
            string TPath = GetLocal(TVirual);

            // Moves only when the source exists and no folder sits at the target. File.Move
            // refuses an existing target file, and that error is swallowed, so both files stay in
            // place.
            if (File.Exists(SPath) && !Directory.Exists(TPath))
            {
                try
                {
                    File.Move(SPath, TPath);
                }
                catch { }
            }
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        public static string FileRead(string Virual)
        {
            string Path = GetLocal(Virual);
            if (File.Exists(Path))
            {
                // Decodes with Encoding.Default, which must match how the file was written. A
                // missing file, a read error and an empty file all return "".
                StreamReader Input = new StreamReader(Path, System.Text.Encoding.Default);
                try
                {
                    return Input.ReadToEnd();
                }
                catch
                {
                    return "";
                }
                finally
                {
                    Input.Close();
                }
            }
            else
                return "";
        }
        /// <summary>
        /// 读取有编码的文件
        /// </summary>
        public static string FileRead(string Virual, System.Text.Encoding Encod)
        {
            string Path = GetLocal(Virual);
            if (File.Exists(Path))
            {
                // Same as the default-encoding overload, with the caller choosing how the bytes
                // are decoded.
                StreamReader Input = new StreamReader(Path, Encod);
                try
                {
                    return Input.ReadToEnd();
                }
                catch
                {
                    return "";
                }
                finally
                {
                    Input.Close();
                }
            }
            else
                return "";
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        public static void FileDelete(string Virual)
        {
            // Values that Base.isNull rejects are skipped before mapping, so nothing is created or
            // deleted for them.
            if (!Base.isNull(Virual))
            {
                string Path = GetLocal(Virual);

                if (File.Exists(Path))
                {
                    try
                    {
                        File.Delete(Path);
                    }
                    catch { }
                }
            }
        }

        #endregion
        #region 图片操作

        /// <summary>
        /// 图片加标识
        /// </summary>
        public static void PhotoPutext(string Virual, string Name, string Url)
        {
            // Stamps a black label with two white lines into the top-left corner: Name in 14-pt 黑体
            // at (12,12) and Url in 9-pt at (12,32). The result overwrites the file as JPEG.
            string Path = GetLocal(Virual);
            Image Photo = Image.FromFile(Path);

            Bitmap     bmp = new Bitmap(Photo.Width, Photo.Height);
            Graphics  Mark = Graphics.FromImage(bmp);
            Font  FontName  = new Font("黑体", 14), FontUrl = new Font("MS Sans", 9);
            SolidBrush Back = new SolidBrush(Color.Black);

            SizeF SizeName  = Mark.MeasureString(Name, FontName);
            SizeF SizeUrl   = Mark.MeasureString(Url,  FontUrl);
            float NameWidth = SizeName.Width;
            float UrlWidth  = SizeUrl.Width;
            float CellWidth = NameWidth > UrlWidth ? NameWidth : UrlWidth;
            float CellHeight= SizeName.Height + SizeUrl.Height + 6;

            // The original is drawn first so the label sits on top of it.
            Mark.DrawImage(Photo, 0, 0, Photo.Width, Photo.Height);
            Mark.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            Mark.FillRectangle(Back, 6, 6, CellWidth + 12, CellHeight);

            Mark.DrawString(Name, FontName, Brushes.White, 12, 12);
            Mark.DrawString(Url,  FontUrl,  Brushes.White, 12, 32);
            FontName.Dispose(); FontUrl.Dispose(); Back.Dispose();
            Mark.Dispose();
            // The source must be disposed before Save, because Image.FromFile keeps the file open
            // and saving to the same path would fail.
            Photo.Dispose();

            bmp.Save(Path, System.Drawing.Imaging.ImageFormat.Jpeg);
            bmp.Dispose();
        }
        /// <summary>
        /// 图片旋转
        /// </summary>
        public static void PhotoRotate(string Virual, int Mode)
        {
            string Path = GetLocal(Virual);
            // Loading from a byte copy leaves the file unlocked, so the rotated image can be saved
            // back to the same path.
            Image  Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(Path)));
            RotateFlipType Type;

            // Mode 1 turns the image 90° clockwise and 3 turns it 180°. Mode 2 and any other value
            // turn it 270° clockwise, which is 90° counter-clockwise.
            switch (Mode)
            {
                case 1: Type = RotateFlipType.Rotate90FlipNone;  break;
                case 2: Type = RotateFlipType.Rotate270FlipNone; break;
                case 3: Type = RotateFlipType.Rotate180FlipNone; break;
                default:Type = RotateFlipType.Rotate270FlipNone; break;
            }

            Image.RotateFlip(Type);
            Image.Save(Path, System.Drawing.Imaging.ImageFormat.Jpeg);
            Image.Dispose();
        }
        /// <summary>
        /// 保存上传图片
        /// </summary>
        public static void PhotoSaveAs(string Virual, HttpPostedFile ImageFile)
        {
            // Saves the upload byte for byte, with no resizing or format change.
            string Path = GetLocal(Virual);
            ImageFile.SaveAs(Path);
        }
        /// <summary>
        /// 保存缩小图
        /// </summary>
        public static void PhotoSaveAs(string Virual, int width, int height, HttpPostedFile ImageFile, int Mode)
        {
            // Each mode sets the output size (ZoomWidth×ZoomHeight) and the source rectangle (x,
            // y, ImageWidth, ImageHeight) that is stretched to fill it. width and height must be
            // positive, or Bitmap creation or an integer division below throws.
            Image NewImage = Image.FromStream(ImageFile.InputStream);

            int x = 0;
            int y = 0;
            int ImageWidth  = NewImage.Width;
            int ImageHeight = NewImage.Height;
            int ZoomWidth  = width;
            int ZoomHeight = height;
            string Path = GetLocal(Virual);

            switch (Mode)
            {
                case 1://截图
                    // Mode 1 crops without scaling. When the image exceeds the box in both
                    // directions, the centred box is taken: 400×300 into 200×200 takes the 200×200
                    // region at (100,50). When only one side exceeds the box, only that side is
                    // cut, centred, and the other keeps its full length.
                    if (NewImage.Width > ZoomWidth || NewImage.Height > ZoomHeight)
                        if (NewImage.Width > ZoomWidth && NewImage.Height > ZoomHeight)
                        {
                            ImageWidth  = ZoomWidth;
                            ImageHeight = ZoomHeight;
                            x = (NewImage.Width  - ImageWidth)  / 2;
                            y = (NewImage.Height - ImageHeight) / 2;
                        }
                        else if (NewImage.Width > ZoomWidth)
                        {
                            ImageWidth  = ZoomWidth;
                            x = (NewImage.Width - ImageWidth) / 2;
                        }
                        else
                        {
                            ImageHeight = ZoomHeight;
                            y = (NewImage.Height - ImageHeight) / 2;
                        }
                    break;
                // Mode 2 scales down to width, keeps proportions and ignores height: 1000×600 with
                // width 200 gives 200×120. An image no wider than width keeps its own size.
                case 2://适应宽度
                    if (NewImage.Width > ZoomWidth)
                    {
                        ZoomWidth  = width;
                        ZoomHeight = NewImage.Height * ZoomWidth / NewImage.Width;
                    }
                    else
                    {
                        ZoomWidth  = NewImage.Width;
                        ZoomHeight = NewImage.Height;
                    }
                    break;
                // Mode 3 scales to height, up or down, keeping proportions: 1000×600 with height
                // 150 gives 250×150.
                case 3://适应高度
                    ZoomWidth = NewImage.Width * ZoomHeight / NewImage.Height;
                    break;
                default://比例
                    // The default mode crops the largest centred region with the target's aspect
                    // ratio and scales it to width×height. For 1000×600 into 200×200, 1.67 is
                    // greater than 1, so 600×600 is taken at (200,0) and shrunk to 200×200.
                    if ((double)NewImage.Width / (double)NewImage.Height > (double)ZoomWidth / (double)ZoomHeight)
                    {
                        ImageHeight = NewImage.Height;
                        ImageWidth  = NewImage.Height * ZoomWidth / ZoomHeight;
                        y = 0;
                        x = (NewImage.Width - ImageWidth) / 2;
                    }
                    else
                    {
                        ImageWidth  = NewImage.Width;
                        ImageHeight = NewImage.Width  * ZoomHeight / ZoomWidth;
                        x = 0;
                        y = (NewImage.Height - ImageHeight) / 2;
                    }
                    break;
            }

            Bitmap    bmp = new Bitmap(ZoomWidth, ZoomHeight);
            Graphics  Mark = Graphics.FromImage(bmp);
            Mark.DrawImage(NewImage, new Rectangle(0, 0, ZoomWidth, ZoomHeight), new Rectangle(x, y, ImageWidth, ImageHeight), GraphicsUnit.Pixel);
            bmp.Save(Path, System.Drawing.Imaging.ImageFormat.Jpeg);
            Mark.Dispose(); bmp.Dispose(); NewImage.Dispose();
        }
        /// <summary>
        /// Same crop and scale modes as the upload overload, but the source is ImageFile, a
        /// physical path checked with File.Exists and not mapped; a missing file does nothing. The
        /// source stays open until the finally block, so saving to that same file fails.
        /// </summary>
        public static void PhotoSaveAs(string Virual, int width, int height, string ImageFile, int Mode)
        {
            if (File.Exists(ImageFile))
            {
                Image NewImage = Image.FromFile(ImageFile);
                int x = 0;
                int y = 0;
                int ImageWidth  = NewImage.Width;
                int ImageHeight = NewImage.Height;
                int ZoomWidth   = width;
                int ZoomHeight  = height;
                string Path = GetLocal(Virual);

                switch (Mode)
                {
                    case 1://截图
                        if (NewImage.Width > ZoomWidth || NewImage.Height > ZoomHeight)
                            if (NewImage.Width > ZoomWidth && NewImage.Height > ZoomHeight)
                            {
                                ImageWidth  = ZoomWidth;
                                ImageHeight = ZoomHeight;
                                x = (NewImage.Width  - ImageWidth)  / 2;
                                y = (NewImage.Height - ImageHeight) / 2;
                            }
                            else if (NewImage.Width > ZoomWidth)
                            {
                                ImageWidth  = ZoomWidth;
                                x = (NewImage.Width - ImageWidth) / 2;
                            }
                            else
                            {
                                ImageHeight = ZoomHeight;
                                y = (NewImage.Height - ImageHeight) / 2;
                            }
                        break;
                    case 2://适应宽度
                        if (NewImage.Width > ZoomWidth)
                        {
                            ZoomWidth  = width;
                            ZoomHeight = NewImage.Height * ZoomWidth / NewImage.Width;
                        }
                        else
                        {
                            ZoomWidth  = NewImage.Width;
                            ZoomHeight = NewImage.Height;
                        }
                        break;
                    case 3://适应高度
                        ZoomWidth = NewImage.Width * ZoomHeight / NewImage.Height;
                        break;
                    default://比例
                        if ((double)NewImage.Width / (double)NewImage.Height > (double)ZoomWidth / (double)ZoomHeight)
                        {
                            ImageHeight = NewImage.Height;
                            ImageWidth  = NewImage.Height * ZoomWidth / ZoomHeight;
                            y = 0;
                            x = (NewImage.Width - ImageWidth) / 2;
                        }
                        else
                        {
                            ImageWidth  = NewImage.Width;
                            ImageHeight = NewImage.Width  * ZoomHeight / ZoomWidth;
                            x = 0;
                            y = (NewImage.Height - ImageHeight) / 2;
                        }
                        break;
                }

                Bitmap bmp = new Bitmap(ZoomWidth, ZoomHeight);
                Graphics Mark = Graphics.FromImage(bmp);
                // Disposing in finally releases the lock on ImageFile even when drawing or saving
                // throws.
                try
                {
                Mark.DrawImage(NewImage, new Rectangle(0, 0, ZoomWidth, ZoomHeight), new Rectangle(x, y, ImageWidth, ImageHeight), GraphicsUnit.Pixel);
                bmp.Save(Path, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                finally { Mark.Dispose(); bmp.Dispose(); NewImage.Dispose(); }
            }
        }
        /// <summary>
        /// 上传标题图片
        /// </summary>
        public static void HeaderSaveAs(string Virual, int Width, int Height, HttpPostedFile ImageFile)
        {
            // Makes sure the uploads folder under the application root exists. It then takes the
            // largest region with the Width:Height ratio, anchored at the top-left corner rather
            // than centred, and scales it to Width×Height.
            DirectoryCreate(Common.Local + "/uploads/");
            Image Photo = Image.FromStream(ImageFile.InputStream);

            RotateFlipType Angle = RotateFlipType.RotateNoneFlipNone;
            Photo.RotateFlip(Angle);

            int x = 0;
            int y = 0;
            int ImageWidth  = Photo.Width;
            int ImageHeight = Photo.Height;
            int CellWidth   = Width;
            int CellHeight  = Height;
            string Path     = GetLocal(Virual);

            // For example, 800×400 into 300×200: 2 is greater than 1.5, so the left 600×400 is
            // taken and reduced to 300×200. A taller image instead keeps its full width and loses
            // its bottom.
            if ((double)Photo.Width / (double)Photo.Height > (double)CellWidth / (double)CellHeight)
            {
                ImageHeight = Photo.Height;
                ImageWidth  = Photo.Height * CellWidth / CellHeight;
                y           = 0;
                x           = 0;
            }
            else
            {
                ImageWidth  = Photo.Width;
                ImageHeight = Photo.Width  * CellHeight / CellWidth;
                x           = 0;
                y           = 0;
            }

            Bitmap bmp = new Bitmap(CellWidth, CellHeight);
            Graphics Mark = Graphics.FromImage(bmp);
            Mark.DrawImage(Photo, new Rectangle(0, 0, CellWidth, CellHeight), new Rectangle(x, y, ImageWidth, ImageHeight), GraphicsUnit.Pixel);
            bmp.Save(Path, System.Drawing.Imaging.ImageFormat.Jpeg);
            Mark.Dispose(); bmp.Dispose(); Photo.Dispose();
        }

        #endregion
    }
}
