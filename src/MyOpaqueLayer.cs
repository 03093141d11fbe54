/*
 * A WinForms overlay control that fills its whole area with BackColor, by default at alpha 125,
 * and can show a loading animation as a child picture box. The opaque control style and the
 * extended window style added in CreateParams keep the window from painting its own background, so
 * only the rectangle drawn in OnPaint covers what lies under it. Setting Alpha or TransparentBG
 * invalidates the control, and the next paint uses the new value.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DormeRen
{
    [ToolboxBitmap(typeof(DormeRen.MyOpaqueLayer))]
    public class MyOpaqueLayer : System.Windows.Forms.Control
    {
        /// <summary>
        /// Chains to the main constructor with alpha 125 and the loading image turned on.
        /// </summary>
        public MyOpaqueLayer() : this(125, true) { }

        public MyOpaqueLayer(int Alpha, bool showLoadingImage)
        {
            SetStyle(ControlStyles.Opaque, true);
            CreateControl();
            _alpha = Alpha;
            if (showLoadingImage)
            {
                PictureBox pb = new PictureBox();
                
                pb.BackColor = Color.White;
                // Image.FromFile throws if load.gif is missing from the Image folder under the
                // startup path, so showLoadingImage = true needs that file present.
                pb.Image = Image.FromFile(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Image", "load.gif"));
                pb.Name = "loadingPb";
                pb.Size = new System.Drawing.Size(48, 48);
                // AutoSize sizes the box to the image itself, replacing the 48 by 48 set just
                // above.
                pb.SizeMode = PictureBoxSizeMode.AutoSize;
                Point p = new Point(Location.X + (Width - pb.Width) / 2, Location.Y + (Height - pb.Height) / 2);
                pb.Location = p;
                // With no anchor, the box keeps its relative position when the layer is resized.
                pb.Anchor = AnchorStyles.None;
                this.Controls.Add(pb);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private bool _transparentBG = true;
        private int _alpha = 125;
        private System.ComponentModel.Container components = new System.ComponentModel.Container();

        protected override void OnPaint(PaintEventArgs e)
        {
     
            //画个框,纯粹好看点
            if (_transparentBG)
            {
                //画个半透明层
                Color _visibleBGColor = Color.FromArgb(_alpha, BackColor);
                // Color.FromArgb above throws when _alpha is outside 0 to 255; the Alpha setter
                // does no range check, so a bad value fails here at the next paint.
                Pen p = new Pen(_visibleBGColor, 0);
                SolidBrush b = new SolidBrush(_visibleBGColor);
                //画布刷
                base.OnPaint(e);
                float x, y;
                x = Size.Width;
                y = Size.Height;
                // base.OnPaint has already raised the Paint event, so anything that Paint handlers
                // draw ends up under this fill.
                e.Graphics.DrawRectangle(p, 0, 0, x, y);
                e.Graphics.FillRectangle(b, 0, 0, x, y);                
                p.Dispose();
                b.Dispose();
            }
            else
            {
                // Without transparency the same rectangle is drawn in the full BackColor, with no
                // alpha applied.
                Pen p = new Pen(BackColor, 0);
                SolidBrush b = new SolidBrush(BackColor);//画布刷
                base.OnPaint(e);
                float x, y;
                x = Size.Width;
                y = Size.Height;
                e.Graphics.DrawRectangle(p, 0, 0, x, y);
                e.Graphics.FillRectangle(b, 0, 0, x, y);
                p.Dispose();
                b.Dispose();
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams _cp = base.CreateParams;
                // Adds an extended window style flag; Windows reads CreateParams when the handle
                // is created, so the flag applies from creation onward.
                _cp.ExStyle |= 0x00000020;
                return _cp;
            }
        }

        /// <summary>
        /// 是否采用透明
        /// </summary>
        [System.ComponentModel.Category("myOpaqueLayer")]
        [System.ComponentModel.Description("是否使用透明,默认为True")]
        public bool TransparentBG
        {
            get { return _transparentBG; }
            set
            {
                _transparentBG = value;
                // Invalidate queues a repaint so the new mode shows at once; the Alpha setter does
                // the same.
                Invalidate();
            }
        }

        /// <summary>
        /// 设置透明度
        /// </summary>
        [System.ComponentModel.Description("设置透明度")]
        [System.ComponentModel.Category("myOpaqueLayer")]
        public int Alpha
        {
            get { return _alpha; }
            set
            {
                _alpha = value;
                Invalidate();
            }
        }
    }
}
