/*
 * A PictureBox that loads its image from a string with a two-character prefix. The prefix selects
 * an embedded resource in the executable, a web address built from ImageDomain, a full web
 * address, or a local file. Web loads run on a new thread and hand the image to the UI thread
 * through Invoke once the control has a window handle. File and resource loads, and synchronous
 * web loads, set Image directly on the calling thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using quadaDex;

namespace galreNo
{
    /// <summary>
    /// 超级图片控件,支持实时加载图片
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.PictureBox))]
    [System.ComponentModel.Description("超级图片控件,支持加载工程内部图片、异步加载网络图片")]
    public class SuperPictureBox : PictureBox
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 超级图片控件,支持实时加载图片
        /// </summary>
        public SuperPictureBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 图片域名
        /// </summary>
        [Description("图片所在上级域名")]
        public string ImageDomain { get; set; }

        /// <summary>
        /// 文件资源上级所在文件夹
        /// </summary>
        [Description("图片资源所在上级文件夹")]
        public string ImageResFolder { get; set; }
       

        /// <summary>
        /// Selects a source by the first two characters and passes on the rest. For
        /// "s:/Skin/abc.jpg" with ImageDomain set to a site root, "/Skin/abc.jpg" is appended to
        /// that root and loaded in the background.
        /// </summary>
        public void LoadPicBySUrl(string sUrl)
        {
            String tsUrl = sUrl;

            // A string of two characters or fewer holds no path and is ignored. Any unrecognised
            // prefix also leaves the image unchanged.
            if (tsUrl.Length <= 2) return;
            String prix = tsUrl.Substring(0, 2);

            if (prix == "i:")//i:GarsaRel/Image/des.jpg
            {
                // The path is ImageResFolder plus the remainder, read from the resources of the
                // running executable.
                Image = (Bitmap)ButtonImages.ImageObject.GetResBitmap(Application.ExecutablePath, ImageResFolder + tsUrl.Substring(2));
            }
            else if (prix == "s:") //s:/Skin/abc.jpg
            {
                LoadFromUrl(ImageDomain + tsUrl.Substring(2), true);
            }
            else if (prix == "u:") //url链接
            {
                LoadFromUrl(tsUrl.Substring(2), true);
            }
            else if (prix == "f:")//f:/abc/skin/这个已经是本地文件了
            {
                LoadFromFile(tsUrl.Substring(2));
            }
        }


        /// <summary>
        /// Runs on the background thread started by LoadFromUrl. The download happens before the
        /// wait, so it is not held up by a missing handle.
        /// </summary>
        private void LoadPic(String url,String Referer="")
        {
            Image ImageA= RyImage.LoadPic(url, Referer);
            //图片类,可能使用此组件时,句柄未能生成,本功能延时5 秒

            try
            {
                // Polls every 10 ms for up to 5 seconds for the window handle that Invoke needs.
                // After the deadline, Invoke is attempted anyway.
                DateTime dt = DateTime.Now.AddSeconds(5);
                //等句柄
                while (!IsHandleCreated)
                {                    
                    System.Threading.Thread.Sleep(10);
                    if (dt < DateTime.Now)
                        break;
                }           
                // The image is set on the UI thread. Any exception from the Invoke, such as one
                // caused by a missing handle, is swallowed by the empty catch and the image stays
                // unchanged.
                this.Invoke(new Action(() => {                    
                    this.Image = ImageA;
                    
                }));
            }
            catch { }
        }
        public void LoadFromFile(String path)
        {
            this.Image = RyImage.LoadPic(path);
        }

        /// <summary>
        /// 加载图
        /// </summary>
        /// <param name="url">链接地址</param>
        /// <param name="isAsyn">异步调用</param>
        /// <param name="Referer"></param>
        public void LoadFromUrl(String url,bool isAsyn,String Referer="")
        {
            // Each asynchronous call starts its own thread. If calls overlap, the image that
            // finishes last is the one shown.
            if (isAsyn)
                new System.Threading.Thread(new System.Threading.ThreadStart(() => {
                    LoadPic(url,Referer);
                })).Start();
            else
                // Synchronous: set here on the calling (UI) thread, like LoadFromFile, instead of
                // waiting in LoadPic for a handle that this same thread would have to create.
                this.Image = RyImage.LoadPic(url, Referer);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
