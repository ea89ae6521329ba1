/*
 * Builds the brush sets that scheduler cells use: a resource schema holds a light and a dark
 * CellBrushSchema, each with a background and two border brushes. An explicitly assigned LightCell
 * or DarkCell wins over the derived brushes. Otherwise both cell schemas are derived from
 * BaseColor by scaling the color returned by BlendHelper2.CalcPalette with fixed factors, and the
 * brushes come from BrushesCache. Each resource schema recomputes when BlendHelper2.PaletteChanged
 * fires, running on the dispatcher of the thread that created it.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Utils;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.Data.Utils;

#endregion Using Directives

namespace DevExpress.Xpf.Scheduling {
	public class ResourceBrushSchema : Freezable {
		private static ResourceBrushSchema empty;
		/// <summary>
		/// Created on first access with white as BaseColor, so its derived cell schemas come from
		/// white; every later access returns that same instance.
		/// </summary>
		public static ResourceBrushSchema Empty { get { return empty ?? (empty = new ResourceBrushSchema(Colors.White)); } }
		public static readonly DependencyProperty BaseColorProperty;
		public static readonly DependencyProperty LightCellProperty;
		public static readonly DependencyProperty DarkCellProperty;
		static ResourceBrushSchema() {
			// Only BaseColor has a change callback; LightCell and DarkCell are stored as given and
			// are checked first by the Get methods.
			DependencyPropertyRegistrator<ResourceBrushSchema>.New()
				.Register(x => x.BaseColor, out BaseColorProperty, null, (x, oldValue, newValue) => x.OnBaseColorChanged(oldValue, newValue))
				.Register(x => x.LightCell, out LightCellProperty, (CellBrushSchema)null)
				.Register(x => x.DarkCell, out DarkCellProperty, (CellBrushSchema)null);
		}
		private readonly Dispatcher dispatcher;
		public ResourceBrushSchema() : this(null) { }
		public ResourceBrushSchema(Color? baseColor) {
			// Captured so that palette-change recomputes run on the thread that owns this
			// DependencyObject, whatever thread raises PaletteChanged.
			this.dispatcher = Dispatcher.CurrentDispatcher;
			// The property callback builds the derived schemas right away; a null baseColor equals
			// the default, so no callback runs and both derived schemas stay null.
			BaseColor = baseColor;
			// The callback reaches the schema only through its owner argument instead of capturing
			// this, and the second delegate removes the forwarder from the static PaletteChanged
			// event when the wrapper detaches.
			var forwarder = new WeakEventHandler<ResourceBrushSchema, EventArgs, EventHandler>(this, (owner, sender, args) => {
				// Passing the current BaseColor as both old and new value forces a full recompute
				// from the new palette, even though the color itself did not change.
				owner.dispatcher.BeginInvoke(new Action(() => owner.OnBaseColorChanged(owner.BaseColor, owner.BaseColor)));
			}, (wh, o) => BlendHelper2.PaletteChanged -= wh.Handler, eh => new EventHandler(eh.OnEvent));
			BlendHelper2.PaletteChanged += forwarder.Handler;
		}
		public Color? BaseColor {
			get { return (Color?)GetValue(BaseColorProperty); }
			set { SetValue(BaseColorProperty, value); }
		}
		public CellBrushSchema LightCell {
			get { return (CellBrushSchema)GetValue(LightCellProperty); }
			set { SetValue(LightCellProperty, value); }
		}
		public CellBrushSchema DarkCell {
			get { return (CellBrushSchema)GetValue(DarkCellProperty); }
			set { SetValue(DarkCellProperty, value); }
		}
		CellBrushSchema BaseColorLightCell {
			get;
			set;
		}
		CellBrushSchema BaseColorDarkCell {
			get;
			set;
		}
		/// <summary>
		/// Resolves in order: the explicit LightCell, then the BaseColor-derived schema, then a new
		/// empty CellBrushSchema, so the result is never null; GetDarkCellBrushSchema follows the
		/// same order.
		/// </summary>
		internal CellBrushSchema GetLightCellBrushSchema() {
			if(LightCell != null)
				return LightCell;
			if(BaseColorLightCell != null)
				return BaseColorLightCell;
			return new CellBrushSchema();
		}
		internal CellBrushSchema GetDarkCellBrushSchema() {
			if(DarkCell != null)
				return DarkCell;
			if(BaseColorDarkCell != null)
				return BaseColorDarkCell;
			return new CellBrushSchema();
		}
		/// <summary>
		/// Multipliers applied to the palette color for each brush. LightCell is 1, so the light
		/// background equals the palette color, and each border factor is below its cell's
		/// background factor.
		/// </summary>
		internal static class CellTransform {
			public static float DarkCell { get { return 0.88f; } }
			public static float DarkCell_LightBorder { get { return 0.75f; } }
			public static float DarkCell_DarkBorder { get { return 0.51f; } }
			public static float LightCell { get { return 1f; } }
			public static float LightCell_LightBorder { get { return 0.84f; } }
			public static float LightCell_DarkBorder { get { return 0.6f; } }
		}
		protected override Freezable CreateInstanceCore() {
			return new ResourceBrushSchema();
		}
		void OnBaseColorChanged(Color? oldValue, Color? newValue) {
			// Clearing both derived schemas makes the Get methods fall back to an explicit or
			// empty schema.
			if(!newValue.HasValue) {
				this.BaseColorLightCell = null;
				this.BaseColorDarkCell = null;
				return;
			}
			Color basePalette = BlendHelper2.CalcPalette(this.BaseColor.Value);
			Color lightCell = basePalette * CellTransform.LightCell;
			Color lightCell_lightBorder = basePalette * CellTransform.LightCell_LightBorder;
			Color lightCell_darkBorder = basePalette * CellTransform.LightCell_DarkBorder;
			Color darkCell = basePalette * CellTransform.DarkCell;
			Color darkCell_lightBorder = basePalette * CellTransform.DarkCell_LightBorder;
			Color darkCell_darkBorder = basePalette * CellTransform.DarkCell_DarkBorder;
			// WPF Color multiplication also scales alpha, so each product gets the palette's alpha
			// back; without this, the 0.6 border would also be more transparent.
			lightCell.A = basePalette.A;
			lightCell_lightBorder.A = basePalette.A;
			lightCell_darkBorder.A = basePalette.A;
			darkCell.A = basePalette.A;
			darkCell_lightBorder.A = basePalette.A;
			darkCell_darkBorder.A = basePalette.A;
			this.BaseColorLightCell = new CellBrushSchema() {
				Background = BrushesCache.GetBrush(lightCell),
				LightBorderBrush = BrushesCache.GetBrush(lightCell_lightBorder),
				DarkBorderBrush = BrushesCache.GetBrush(lightCell_darkBorder),
			};
			// Freezing makes the derived schema read-only for every caller of the Get methods and
			// lets it be used across threads.
			this.BaseColorLightCell.Freeze();
			this.BaseColorDarkCell = new CellBrushSchema() {
				Background = BrushesCache.GetBrush(darkCell),
				LightBorderBrush = BrushesCache.GetBrush(darkCell_lightBorder),
				DarkBorderBrush = BrushesCache.GetBrush(darkCell_darkBorder),
			};
			this.BaseColorDarkCell.Freeze();
		}
	}
	/// <summary>
	/// Holds a cell's background and two border brushes. Setting BaseColor overwrites all three
	/// with the dark-cell variant, computed as in ResourceBrushSchema; a null BaseColor leaves the
	/// existing brushes in place.
	/// </summary>
	public class CellBrushSchema : Freezable {
		public static readonly DependencyProperty BaseColorProperty;
		public static readonly DependencyProperty BackgroundProperty;
		public static readonly DependencyProperty LightBorderBrushProperty;
		public static readonly DependencyProperty DarkBorderBrushProperty;
		static CellBrushSchema() {
			DependencyPropertyRegistrator<CellBrushSchema>.New()
				.Register(x => x.BaseColor, out BaseColorProperty, null, (x, oldValue, newValue) => x.OnBaseColorChanged(oldValue, newValue))
				.Register(x => x.Background, out BackgroundProperty, null)
				.Register(x => x.LightBorderBrush, out LightBorderBrushProperty, null)
				.Register(x => x.DarkBorderBrush, out DarkBorderBrushProperty, null);
		}
		public Color? BaseColor {
			get { return (Color?)GetValue(BaseColorProperty); }
			set { SetValue(BaseColorProperty, value); }
		}
		public Brush Background {
			get { return (Brush)GetValue(BackgroundProperty); }
			set { SetValue(BackgroundProperty, value); }
		}
		public Brush LightBorderBrush {
			get { return (Brush)GetValue(LightBorderBrushProperty); }
			set { SetValue(LightBorderBrushProperty, value); }
		}
		public Brush DarkBorderBrush {
			get { return (Brush)GetValue(DarkBorderBrushProperty); }
			set { SetValue(DarkBorderBrushProperty, value); }
		}
		protected override Freezable CreateInstanceCore() {
			return new CellBrushSchema();
		}
		/// <summary>
		/// A brush assigned after BaseColor survives, but setting BaseColor replaces brushes
		/// assigned earlier, so the order of assignments decides which brushes remain.
		/// </summary>
		void OnBaseColorChanged(Color? oldValue, Color? newValue) {
			if(!newValue.HasValue) {
				return;
			}
			Color basePalette = BlendHelper2.CalcPalette(this.BaseColor.Value);
			Color darkCell = basePalette * ResourceBrushSchema.CellTransform.DarkCell;
			Color darkCell_lightBorder = basePalette * ResourceBrushSchema.CellTransform.DarkCell_LightBorder;
			Color darkCell_darkBorder = basePalette * ResourceBrushSchema.CellTransform.DarkCell_DarkBorder;
			darkCell.A = basePalette.A;
			darkCell_lightBorder.A = basePalette.A;
			darkCell_darkBorder.A = basePalette.A;
			Background = BrushesCache.GetBrush(darkCell);
			LightBorderBrush = BrushesCache.GetBrush(darkCell_lightBorder);
			DarkBorderBrush = BrushesCache.GetBrush(darkCell_darkBorder);
		}
	}
	/// <summary>
	/// Each ProvideValue call returns a new frozen schema; BaseColor is never set here, so nothing
	/// is derived and any brush that was not given stays null.
	/// </summary>
	public class CellBrushSchemaExtension : MarkupExtension {
		public Brush Background { get; set; }
		public Brush LightBorderBrush { get; set; }
		public Brush DarkBorderBrush { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			var value = new CellBrushSchema() { Background = this.Background, LightBorderBrush = this.LightBorderBrush, DarkBorderBrush = this.DarkBorderBrush };
			value.Freeze();
			return value;
		}
	}
}
