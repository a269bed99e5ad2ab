/*
 * Draws a horizontal strip of small circles inside an ImageView to show a level and a bit mask.
 * The view creates one CirclesLevelDrawable on its first SetMaskLevel call and installs it as its
 * image. Each later call pushes a new packed value into that drawable and invalidates it. The
 * packed int holds the level in its top 8 bits and the mask in its low 24 bits. Draw paints
 * level-1 plain circles, then one active circle, then one circle per mask bit from the lowest bit
 * up. Circle sizes come from the screen density, which is read once when the drawable class is
 * first used.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.App;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class CirclesLevelView : ImageView
    {
	    #region Constructors
	    private CirclesLevelDrawable _circleDrawable;


	    public CirclesLevelView(Context context) : base(context)
        {
        }

        public CirclesLevelView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CirclesLevelView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected CirclesLevelView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
	    {
	    }

        #endregion


        /// <summary>
        /// Later calls reuse the same drawable and only change its packed value, then invalidate it
        /// so Draw runs again with the new level and mask.
        /// </summary>
        public void SetMaskLevel(int maskLevel)
	    {
		    if (_circleDrawable == null)
		    {
			    _circleDrawable = new CirclesLevelDrawable();
			    SetImageDrawable(_circleDrawable);
		    }

		    _circleDrawable.MaskLevel = maskLevel;
		    InvalidateDrawable(_circleDrawable);
	    }

	    protected override void Dispose(bool disposing)
	    {
		    if(disposing && _circleDrawable != null)
		    {
			    _circleDrawable.Dispose();
			    _circleDrawable = null;
		    }
		    base.Dispose(disposing);
	    }
    }

    public class CirclesLevelDrawable : Drawable
    {
	    #region Fields
	    private static Color GroupColor = new Color(144, 202, 249); //hsl(207, 90%, 76%);
	    private static Color GroupActiveColor = new Color(30, 136, 229); //hsl(207, 79%, 51%);
	    private static Color GroupQuestionsColor = new Color(165, 214, 167);     // Green 300
	    /// <summary>
	    /// Read once from the application context. Sizes are rounded up: density 2.5 gives circle
	    /// width ceil(17.5)=18, horizontal padding 5 and vertical padding 3.
	    /// </summary>
	    private static float Density = Application.Context.Resources.DisplayMetrics.Density;
	    private static int WidthCircle = (int) Math.Ceiling(Density * 7);
	    private static int PaddingCircleH = (int)Math.Ceiling(Density * 2);
	    private static int PaddingCircleV = (int)Math.Ceiling(Density * 1);
        public int _maskLevel;
	    public int _level;
	    /// <summary>
	    /// Fixes the intrinsic and minimum width at 10 slots, whatever number of circles Draw
	    /// actually paints.
	    /// </summary>
	    public int _count = 10;
        #endregion

        public CirclesLevelDrawable()
	    {
	    }

	    protected CirclesLevelDrawable(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
	    {
	    }

	    public int MaskLevel
	    {
		    // Shifts the level back into the top byte: level 3 with mask 5 (binary 101) gives
		    // 0x03000005.
		    get {return ( _level << 24 ) | _maskLevel;}
		    set
		    {
			    // An arithmetic shift takes the top byte as the level and the mask keeps the low
			    // 24 bits, so 0x03000005 gives level 3 and mask 5.
			    _level = value >> 24;
				_maskLevel = value & 0x00FFFFFF;
			}
	    }

	    public override int Opacity
	    {
		    get
		    {
			    return 0;
		    }
	    }

	    public override int IntrinsicHeight
	    {
		    get
			{
				// One circle plus vertical padding above and below; at density 2.5 that is
				// 18+2*3=24.
				return WidthCircle + ( 2 * PaddingCircleV );
			}
	    }
	    public override int IntrinsicWidth
	    {
		    get
			{
		        // Each of the _count slots is a circle plus horizontal padding on both sides; at
		        // density 2.5 that is 10*(18+10)=280.
		        return _count * ( WidthCircle + ( 2 * PaddingCircleH ) );
			}
	    }
	    public override int MinimumHeight
	    {
		    get
			{
				return WidthCircle + ( 2 * PaddingCircleV );
			}
	    }
	    public override int MinimumWidth
	    {
		    get
			{
				return _count * ( WidthCircle + ( 2 * PaddingCircleH ) );
			}
	    }


	    public override void Draw(Canvas canvas)
	    {
		    using (var paint = new Paint())
		    {
			    // Slot pitch: after each circle is drawn, the rect is shifted right by this
			    // amount.
			    float pd = WidthCircle + ( 2 * PaddingCircleH );
			    using (RectF rect = new RectF(PaddingCircleH, PaddingCircleV, PaddingCircleH + WidthCircle, PaddingCircleV + WidthCircle))
			    {
				    canvas.DrawColor(Color.Transparent);
				    short i = 1;
                    paint.Color = GroupColor;
                    // i starts at 1, so this loop draws _level-1 plain circles. With level 3 it
                    // draws two plain circles and the active one lands in the third slot; with
                    // level 0 or 1 the active circle comes first.
                    while (i < _level)
	                {
	                    i += 1;
                        canvas.DrawOval(rect, paint);
                        rect.Left += pd;
                        rect.Right += pd;
	                }

                    paint.Color = GroupActiveColor;
                    canvas.DrawOval(rect, paint);
                    rect.Left += pd;
                    rect.Right += pd;

					int mask = _maskLevel;
				    // Mask bits are read from the lowest bit, and the loop stops once no set bits
				    // remain. Mask 5 draws green, plain, green; mask 0 draws nothing after the
				    // active circle.
				    while (mask > 0)
                    {
                        paint.Color = ( ( mask & 1) == 1 ) ? GroupQuestionsColor : GroupColor;
                        canvas.DrawOval(rect, paint);
                        mask >>= 1;
                        rect.Left += pd;
                        rect.Right += pd;
                    }
			    }
		    }
	    }


	    /// <summary>
	    /// Alpha and colour filters are ignored, so they never change how the circles are drawn.
	    /// </summary>
	    public override void SetAlpha(int alpha)
	    {
	    }

	    public override void SetColorFilter(ColorFilter colorFilter)
	    {
	    }
    }
}
