/*
 * Colour table for the Windows Forms professional tool strip renderer, giving colours for buttons,
 * checks, grips, margins, menus, tool strips and separators. Each getter builds a new opaque Color
 * from red, green and blue values on every read, or returns the base table's value. The class
 * holds no state, so the empty constructor needs no setup. Several entries share values, so
 * neighbouring surfaces use matching colours.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LANNOLOR.SetupEditorEx.Gui
{
	public class LannolorSeColorScheme:ProfessionalColorTable
	{

		public LannolorSeColorScheme()
		{}

		#region ProfessionalColorTable overrides 
		// Button
		public override System.Drawing.Color ButtonCheckedGradientBegin
		{
			// Begin, middle and end are all (193, 210, 238), so a checked button gets a flat fill
			// rather than a visible gradient; the selected state below uses the same colour.
			get{ return Color.FromArgb(193, 210, 238);}
		}
		public override System.Drawing.Color ButtonCheckedGradientEnd
		{
			get{ return Color.FromArgb(193, 210, 238);}
		}
		public override System.Drawing.Color ButtonCheckedGradientMiddle
		{
			get{ return Color.FromArgb(193, 210, 238);}
		}
		
		public override System.Drawing.Color ButtonPressedBorder
		{
			// The pressed border (49, 106, 197) is darker than the pressed fill (152, 181, 226),
			// and the same colour is reused for the pressed and selected check backgrounds and the
			// menu item border.
			get{ return Color.FromArgb(49, 106, 197);}
		}
		public override System.Drawing.Color ButtonPressedGradientBegin
		{
			get{ return Color.FromArgb(152, 181, 226);}
		}
		public override System.Drawing.Color ButtonPressedGradientEnd
		{
			get{ return Color.FromArgb(152, 181, 226);}
		}
		public override System.Drawing.Color ButtonPressedGradientMiddle
		{
			get{ return Color.FromArgb(152, 181, 226);}
		}
		
		public override System.Drawing.Color ButtonSelectedBorder
		{
			// Returns the base table's colour, so the selected button border keeps the default
			// renderer's look while its fill is overridden.
			get{ return base.ButtonSelectedBorder;}
		}
		public override System.Drawing.Color ButtonSelectedGradientBegin
		{
			get{ return Color.FromArgb(193, 210, 238);}
		}
		public override System.Drawing.Color ButtonSelectedGradientEnd
		{
			get{ return Color.FromArgb(193, 210, 238);}
		}
		public override System.Drawing.Color ButtonSelectedGradientMiddle
		{
			get{ return Color.FromArgb(193, 210, 238);}
		}
		
		// Check
		public override System.Drawing.Color CheckBackground
		{
			get{ return Color.FromArgb(225, 230, 232);}
		}
		public override System.Drawing.Color CheckPressedBackground
		{
			// Pressed and selected checks share the (49, 106, 197) border colour, which is darker
			// than the resting CheckBackground of (225, 230, 232).
			get{ return Color.FromArgb(49, 106, 197);}
		}
		public override System.Drawing.Color CheckSelectedBackground
		{
			get{ return Color.FromArgb(49, 106, 197);}
		}

		// Grip
		public override System.Drawing.Color GripDark
		{
			get{ return Color.FromArgb(193, 190, 179);}
		}
		public override System.Drawing.Color GripLight
		{
			get{ return Color.FromArgb(255, 255, 255);}
		}

		// Image Margin
		public override System.Drawing.Color ImageMarginGradientBegin
		{
			// Three-stop margin gradient running from nearly white (251, 250, 247) through (236,
			// 231, 224) to the darkest stop (189, 189, 163).
			get{ return Color.FromArgb(251, 250, 247);}
		}
		public override System.Drawing.Color ImageMarginGradientEnd
		{
			get{ return Color.FromArgb(189, 189, 163);}
		}
		public override System.Drawing.Color ImageMarginGradientMiddle
		{
			get{ return Color.FromArgb(236, 231, 224);}
		}
		
		public override System.Drawing.Color ImageMarginRevealedGradientBegin
		{
			// The revealed margin's begin and middle stops reuse the ToolStripGradientBegin and
			// ToolStripGradientMiddle values, (247, 246, 239) and (242, 240, 228).
			get{ return Color.FromArgb(247, 246, 239);}
		}
		public override System.Drawing.Color ImageMarginRevealedGradientEnd
		{
			get{ return Color.FromArgb(230, 227, 210);}
		}
		public override System.Drawing.Color ImageMarginRevealedGradientMiddle
		{
			get{ return Color.FromArgb(242, 240, 228);}
		}
		
		// Menu 
		public override System.Drawing.Color MenuBorder
		{
			get{ return Color.FromArgb(138, 134, 122);}
		}
		public override System.Drawing.Color MenuItemBorder
		{
			get{ return Color.FromArgb(49, 106, 197);}
		}

		
		
		public override System.Drawing.Color MenuItemPressedGradientBegin
		{
			// All three pressed menu item stops defer to the base table, leaving the pressed look
			// unchanged.
			get{ return base.MenuItemPressedGradientBegin;}
		}
		public override System.Drawing.Color MenuItemPressedGradientEnd
		{
			get{ return base.MenuItemPressedGradientEnd;}
		}
		public override System.Drawing.Color MenuItemPressedGradientMiddle
		{
			get{ return base.MenuItemPressedGradientMiddle;}
		}
		
		
		
		public override System.Drawing.Color MenuItemSelected
		{
			// Selected menu items use the same (193, 210, 238) as selected and checked buttons.
			get{ return Color.FromArgb(193, 210, 238);}
		}
		public override System.Drawing.Color MenuItemSelectedGradientBegin
		{
			get{ return Color.FromArgb(193, 210, 238);}
		}
		public override System.Drawing.Color MenuItemSelectedGradientEnd
		{
			get{ return Color.FromArgb(193, 210, 238);}
		}
		
		public override System.Drawing.Color MenuStripGradientBegin
		{
			// MenuStrip, RaftingContainer and ToolStripPanel all run from (229, 229, 215) to (244,
			// 242, 232), so these backgrounds match.
			get{ return Color.FromArgb(229, 229, 215);}
		}
		public override System.Drawing.Color MenuStripGradientEnd
		{
			get{ return Color.FromArgb(244, 242, 232);}
		}
		
		public override System.Drawing.Color OverflowButtonGradientBegin
		{
			// Overflow button gradient darkens from (243, 242, 240) through (226, 225, 219) to
			// (146, 146, 118) at the end.
			get{ return Color.FromArgb(243, 242, 240);}
		}
		public override System.Drawing.Color OverflowButtonGradientEnd
		{
			get{ return Color.FromArgb(146, 146, 118);}
		}
		public override System.Drawing.Color OverflowButtonGradientMiddle
		{
			get{ return Color.FromArgb(226, 225, 219);}
		}
		
		public override System.Drawing.Color RaftingContainerGradientBegin
		{
			get{ return Color.FromArgb(229, 229, 215);}
		}
		public override System.Drawing.Color RaftingContainerGradientEnd
		{
			get{ return Color.FromArgb(244, 242, 232);}
		}

		public override System.Drawing.Color SeparatorDark
		{
			get{ return Color.FromArgb(197, 194, 184);}
		}
		public override System.Drawing.Color SeparatorLight
		{
			get{ return Color.FromArgb(255, 255, 255);}
		}
		public override System.Drawing.Color ToolStripBorder
		{
			get{ return Color.FromArgb(163, 163, 124);}
		}
		public override System.Drawing.Color ToolStripDropDownBackground
		{
			get{ return Color.FromArgb(252, 252, 249);}
		}
		
		public override System.Drawing.Color ToolStripGradientBegin
		{
			get{ return Color.FromArgb(247, 246, 239);}
		}
		public override System.Drawing.Color ToolStripGradientEnd
		{
			// The tool strip body ends at (192, 192, 168), darker than the (244, 242, 232) end of
			// the panel behind it.
			get{ return Color.FromArgb(192, 192, 168);}
		}
		public override System.Drawing.Color ToolStripGradientMiddle
		{
			get{ return Color.FromArgb(242, 240, 228);}
		}
		
		public override System.Drawing.Color ToolStripPanelGradientBegin
		{
			get{ return Color.FromArgb(229, 229, 215);}
		}
		public override System.Drawing.Color ToolStripPanelGradientEnd
		{
			get{ return Color.FromArgb(244, 242, 232);}
		}

		#endregion
	}
}
