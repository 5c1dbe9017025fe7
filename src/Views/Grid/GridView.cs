using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Security.Permissions;
using DevExpress.Accessibility;
using DevExpress.Data;
using DevExpress.Data.Summary;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.Customization;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.Handler;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Menu;

namespace DevExpress.XtraGrid.Views.Grid {
	/// <summary>
	/// Represents the main view which display information within a grid.
	/// </summary>
	public partial class GridView : ColumnView, IGridDesignTime, IDataControllerRelationSupport, IDataControllerValidationSupport, IAccessibleGrid, IGridLookUp {
		#region group rows
		/// <summary>
		/// Gets or sets the height of group rows. 
		/// </summary>
		/// <value>The height of group rows.</value>
		[DefaultValue(-1), Category("Appearance"),
		Description("Gets or sets the height of group rows."),
		XtraSerializableProperty()
		]
		public int GroupRowHeight {
			get { return groupRowHeight; }
			set {
				// Negative values become -1. Values above 100 are capped at 100.
				if(value < 0) value = -1;
				if(value > 100) value = 100;
				if(GroupRowHeight == value) return;
				groupRowHeight = value;
				OnPropertiesChanged();
			}
		}
	
		/// <summary>
		/// Gets or sets the horizontal offset of preview text.
		/// </summary>
		/// <value>The horizontal preview text offset.</value>
		[DefaultValue(-1), Category("Appearance"),
		Description("Gets or sets the horizontal offset of preview text."),
		XtraSerializableProperty()
		]
		public virtual int PreviewIndent {
			get { return previewIndent; }
			set {
				// Values below -1 are raised to -1.
				value = Math.Max(-1, value);
				if(PreviewIndent == value) return;
				previewIndent = value;
				OnPropertiesChanged();
			}
		}
		#endregion
		#region appearance

		/// <summary>
		/// Gets or sets the height of cells within data rows.
		/// </summary>
		/// <value>The height of rows.</value>
		[DefaultValue(-1), Category("Appearance"),
		Description("Gets or sets the height of cells within data rows."),
		XtraSerializableProperty()
		]
		public int RowHeight {
			get { return rowHeight; }
			set { 
				// Any negative value becomes -1.
				if(value < 0) value = -1;
				if(RowHeight == value) return;
				rowHeight = value;
				OnPropertiesChanged();
			}
		}
		/// <summary>
		/// Gets or sets the column header row height.
		/// </summary>
		/// <value>The column header height.</value>
		[DefaultValue(-1), Category("Appearance"),
		Description("Gets or sets the column header row height."),
		XtraSerializableProperty()
		]
		public virtual int ColumnPanelRowHeight {
			get { return columnPanelRowHeight; }
			set {
				// Values below -1 are raised to -1.
				if(value < -1) value = -1;
				if(ColumnPanelRowHeight == value) return;
				columnPanelRowHeight = value;
				OnPropertiesChanged();
			}
		}
		/// <summary>
		/// Gets or sets the distance between rows.
		/// </summary>
		/// <value>The row separator height.</value>
		[DefaultValue(0), Category("Appearance"),
		Description("Gets or sets the distance between rows."),
		XtraSerializableProperty()
		]
		public virtual int RowSeparatorHeight {
			get { return rowSeparatorHeight; }
			set {
				// The value is kept between 0 and 100.
				if(value < 0) value = 0;
				if(value > 100) value = 100;
				if(RowSeparatorHeight == value) return;
				rowSeparatorHeight = value;
				OnPropertiesChanged();
			}
		}
		/// <summary>
		/// Gets or sets the height of the  view footer. 
		/// </summary>
		/// <value>The height of the footer panel.</value>
		[DefaultValue(-1), Category("Appearance"),
		Description("Gets or sets the height of the  view footer."),
		XtraSerializableProperty()]
		public virtual int FooterPanelHeight {
			get { return footerPanelHeight; }
			set {
				// Values below -1 are raised to -1.
				if(value < -1) value = -1;
				if(FooterPanelHeight == value) return;
				footerPanelHeight = value;
				OnPropertiesChanged();
			}
		}
		/// <summary>
		/// Gets or sets the indent between group rows located at neighboring group levels.
		/// </summary>
		/// <value>The level indent.</value>
		[DefaultValue(-1), Category("Appearance"),
		Description("Gets or sets the indent between group rows located at neighboring group levels."),
		XtraSerializableProperty()
		]
		public virtual int LevelIndent {
			get { return levelIndent; } 
			set { 
				// Values below -1 are raised to -1.
				value = Math.Max(-1, value);
				if(LevelIndent == value) return;
				levelIndent = value; 
				OnPropertiesChanged();
			}
		}
		#endregion
		#region settings
		/// <summary>
		/// Gets or sets the number of data rows whose contents are processed to apply best fit to columns.
		/// </summary>
		/// <value>the number of data records whose cells are measured in order to determine optimal column widths when applying the best fit mode.</value>
		[DefaultValue(-1), Category("Behavior"),
		Description("Gets or sets the number of data rows whose contents are processed to apply best fit to columns."),
		XtraSerializableProperty()
		]
		public int BestFitMaxRowCount {
			get { return bestFitMaxRowCount; }
			set { 
				// Negative values become -1. This setter does not call OnPropertiesChanged, so the
				// layout is not refreshed.
				if(value < 0) value = -1;
				bestFitMaxRowCount = value; 
			}
		}
		/// <summary>
		/// Gets or sets the name of child level whose grouping state is displayed by joined group panel.
		/// </summary>
		/// <value>Specifies the name of the relation whose group panel is used by the current view.</value>
		[Category("Appearance"), Description("Gets or sets the name of the child level whose grouping state is displayed by the joined group panel."),
		DefaultValue(""), Localizable(true), XtraSerializableProperty()
		]
		public string ChildGridLevelName {
			get { return childGridLevelName; }
			set { 
				if(ChildGridLevelName == value) return;
				childGridLevelName = value;
				OnPropertiesChanged();
			}
		}

		/// <summary>
		/// Gets or sets the field whose values are displayed within the vertical scrollbar's tooltip.
		/// </summary>
		[DefaultValue(""), Localizable(true), XtraSerializableProperty()]
		[TypeConverter("DevExpress.XtraGrid.TypeConverters.FieldNameTypeConverter, DevExpress.XtraGrid.v6.2.Design"),
		Description("Gets or sets the field whose values are displayed within the vertical scrollbar's tooltip."),
		Category("Appearance")]
		public string VertScrollTipFieldName {
			get { return vertScrollTipFieldName; }
			set {
				// Null is stored as "". No layout refresh follows.
				if(value == null) value = "";
				if(VertScrollTipFieldName == value) return;
				vertScrollTipFieldName = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of the field whose values are displayed within preview sections.
		/// </summary>
		/// <value>The preview field name.</value>
		[DefaultValue(""), Category("Appearance"),
		XtraSerializableProperty(), Localizable(true),
		TypeConverter("DevExpress.XtraGrid.TypeConverters.FieldNameTypeConverter, DevExpress.XtraGrid.v6.2.Design"),
		Description("Gets or sets the name of the field whose values are displayed within preview sections.")
		]
		public string PreviewFieldName {
			get { return previewFieldName; }
			set {
				// Null is stored as "".
				if(value == null) value = "";
				if(PreviewFieldName == value) return;
				previewFieldName = value;
				// The cached handle is reset to -1, so it does not refer to the previous field.
				previewFieldHandle = -1;
				OnPropertiesChanged();
			}
		}
		/// <summary>
		/// Gets or sets the number of text lines within preview sections.
		/// </summary>
		/// <value>The number of preview text lines.</value>
		[DefaultValue(-1), Category("Appearance"),
		Description("Gets or sets the number of text lines within preview sections."),
		XtraSerializableProperty()
		]
		public int PreviewLineCount {
			get { return previewLineCount; }
			set {
				// Zero and negative values become -1.
				if(value < 1) value = -1;
				if(PreviewLineCount == value) return;
				previewLineCount = value;
				OnPropertiesChanged();
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GroupSummarySortInfoCollection GroupSummarySortInfo { get { return groupSummarySortInfo; } }

		/// <summary>
		/// Gets or sets the text displayed within the group panel.
		/// </summary>
		/// <value>The group panel text.</value>
		[DefaultValue(""), Category("Appearance"), Localizable(true),
		Description("Gets or sets the text displayed within the group panel."),
		XtraSerializableProperty()
		]
		public string GroupPanelText { 
			get { return groupPanelText; } 
			set {
				if(GroupPanelText == value) return;
				groupPanelText = value;
				OnPropertiesChanged();
			}
		}
		/// <summary>
		/// Gets or sets the text displayed within nearly added item row.
		/// </summary>
		/// <value>The text that is displayed within the new item row.</value>
		[DefaultValue(""), Category("Appearance"), Localizable(true),
		Description("Gets or sets the text displayed within the new item row."),
		XtraSerializableProperty()
		]
		public string NewItemRowText { 
			get { return newItemRowText; } 
			set {
				if(NewItemRowText == value) return;
				newItemRowText = value;
				OnPropertiesChanged();
			}
		}
		/// <summary>
		/// Gets or sets a value indicating which groups display footers.
		/// </summary>
		/// <value>A <see cref="GroupFooterShowMode"/> value that specifies which group rows show summary footers.</value>
		[DefaultValue(GroupFooterShowMode.VisibleIfExpanded), Category("Appearance"),
		Description("Gets or sets which groups display footers."),
		XtraSerializableProperty()
		]
		public GroupFooterShowMode GroupFooterShowMode {
			get { return groupFooterShowMode; }
			set {
				if(value == this.GroupFooterShowMode) return;
				groupFooterShowMode = value;
				OnPropertiesChanged();
			}
		}
		/// <summary>
		/// Gets or sets the text pattern for group rows.
		/// </summary>
		/// <value>The group row formatting pattern.</value>
		[DefaultValue("{0}: [#image]{1} {2}"), Category("Appearance"),
		XtraSerializableProperty(), Localizable(true),
		Description("Gets or sets the text pattern for group rows.")
		]
		public string GroupFormat { 
			get { return groupFormat; } 
			set {
				if(GroupFormat != value) {
					groupFormat = value;
					OnPropertiesChanged();
				}
			}
		}
		#endregion
		#region scrolling
		/// <summary>
		/// Gets or sets the horizontal scrollbar visibility.
		/// </summary>
		/// <value>A ScrollVisibility enumerator value that specifies the visibility of the view's horizontal scrollbar.</value>
		[DefaultValue(ScrollVisibility.Auto), Category("Behavior"), 
		Description("Gets or sets a value specifying when the horizontal scrollbar should be displayed. "),
		XtraSerializableProperty()]
		public ScrollVisibility HorzScrollVisibility {
			get { return horzScrollVisibility; }
			set {
				if(HorzScrollVisibility == value) return;
				horzScrollVisibility = value;
				OnPropertiesChanged();
			}
		}
		/// <summary>
		/// Gets or sets the vertical scrollbar visibility.
		/// </summary>
		/// <value>A <see cref="ScrollVisibility"/> enumeration value that specifies the visibility of the view's vertical scrollbar.</value>
		[DefaultValue(ScrollVisibility.Auto), Category("Behavior"), 
		Description("Gets or sets a value specifying when the view's vertical scrollbar is visible."),
		XtraSerializableProperty()]
		public ScrollVisibility VertScrollVisibility {
			get { return vertScrollVisibility; }
			set {
				if(VertScrollVisibility == value) return;
				vertScrollVisibility = value;
				OnPropertiesChanged();
			}
		}
		#endregion scrolling
		#region menu & behavior
		/// <summary>
		/// Gets or sets which options cause grid/view menu showing
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("You must use the OptionsView property instead")]
		public ViewOptionsFlags ViewOptions {
			get { return ViewOptionsFlags.None; }
			set {
				if(IsLoading)
					OptionsView.ConvertFromFlags(value);
			}
		}
		/// <summary>
		/// Gets or sets print behavior options 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("You must use the OptionsPrint property instead")]
		public PrintOptionsFlags PrintOptions {
			get { return PrintOptionsFlags.None; }
			set {
				if(IsLoading) OptionsPrint.ConvertFromFlags(value);
			}
		}
		/// <summary>
		/// Gets or sets behavior options for some context menu items.
		/// </summary>
		[Obsolete("You must use the OptionsMenu property instead"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public MenuOptionsFlags MenuOptions {
			get { return MenuOptionsFlags.None; }
			set {
				if(IsLoading) OptionsMenu.ConvertFromFlags(value);
			}
		}
		#endregion
		#region states
		/// <summary>
		/// Identifies whether the current view is in a default state.
		/// </summary>
		/// <value>True if the view is in a default state; otherwise, false..</value>
		[Browsable(false)]
		public override bool IsDefaultState { get { return State == GridState.Normal; } }
		/// <summary>
		/// Identifies whether the current View is dragging a column.
		/// </summary>
		/// <value>True, if the View is dragging; otherwise, false.</value>
		[Browsable(false)]
		public override bool IsDraggingState { get { return (State == GridState.ColumnDragging); } }
		/// <summary>
		/// Gets a value indicating whether the view is resizing any element.
		/// </summary>
		/// <value>True if the view is resizing an element; otherwise, False..</value>
		[Browsable(false)]
		public override bool IsSizingState { get { return (State == GridState.ColumnSizing || State == GridState.RowDetailSizing || State == GridState.RowSizing); } }
		/// <summary>
		/// Identifies whether the current View is in edit mode.
		/// </summary>
		/// <value>True, if the View is in edit mode; otherwise, false.</value>
		[Browsable(false)]
		public override bool IsEditing { get { return (State == GridState.Editing); } }
		#endregion

		#region Customization
		/// <summary>
		/// Empty bounds are not serialized.
		/// </summary>
		bool ShouldSerializeCustomizationFormBounds() { return !CustomizationFormBounds.IsEmpty; }

		/// <summary>
		/// Gets or sets a <see cref="Rectangle"/> value which specifies the bounds of the customization form used by a view.
		/// </summary>
		[XtraSerializableProperty]
		[Browsable(false)]
		public Rectangle CustomizationFormBounds {
			get { return customizationFormBounds; }
			set {
				if(value != Rectangle.Empty) {
					Size minSize = value.Size;
					// Widths under 200 and heights under 100 are stored as 0, meaning the open
					// form keeps its current size on that axis. Example: 150x300 is stored as
					// 0x300.
					if(value.Width < 200) value.Width = 0;
					if(value.Height < 100) value.Height = 0;
					// The placement check still uses at least 200x100, so a zeroed axis is
					// measured at the minimum rather than at 0.
					minSize.Width = Math.Max(200, value.Width);
					minSize.Height = Math.Max(100, value.Height);
					value.Location = ControlUtils.CalcLocation(value.Location, value.Location, minSize);
				}
				// The comparison is made after the adjustment, so a value that normalizes to the
				// stored bounds changes nothing.
				if(CustomizationFormBounds == value) return;
				customizationFormBounds = value;
				// The stored bounds keep any zero width or height. Only the bounds applied to the
				// open form are filled in from its current size.
				if(CustomizationForm != null && !value.IsEmpty) {
					if(value.Width == 0) value.Width = CustomizationForm.Bounds.Width;
					if(value.Height == 0) value.Height = CustomizationForm.Bounds.Height;
					CustomizationForm.Bounds = value;
				}
			}
		}
		/// <summary>
		/// Gets the form used to customize the view.
		/// </summary>
		[Browsable(false)]
		public DevExpress.XtraGrid.Views.Grid.Customization.CustomizationForm CustomizationForm { get { return customizationForm; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never),
		Obsolete("The Customization form can be resized at runtime. Use the CustomizationFormBounds property to specify the size of the form, in pixels.")]
		public int CustomizationRowCount {
			// This always reports 7 and ignores any assignment.
			get { return 7; }
			set { }
		}
		#endregion
		#region details
		/// <summary>
		/// Gets or sets the value indicating which detail level is processed by default.
		/// </summary>
		/// <value>The default relation's index in the DetailDescriptors collection that is processed by default.</value>
		[DefaultValue(0), Description("Gets or sets the value indicating which detail level is processed by default."),
		Category("Behavior")]
		public virtual int DefaultRelationIndex {
			get { return defaultRelationIndex; } 
			set {
				// Negative values become 0.
				if(value < 0) value = 0;
				if(DefaultRelationIndex == value) return;
				defaultRelationIndex = value;
				OnPropertiesChanged();
			}
		}
		#endregion
		#region IEditingValue
		/// <summary>
		/// Gets or sets the cell value currently edited.
		/// </summary>
		/// <value>The current cell value.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object EditingValue {
			// A value is returned only while the view is editing and has an active editor.
			// Otherwise the result is null.
			get { return IsEditing && ActiveEditor != null ? base.EditingValue : null; }
			set { base.EditingValue = value; }
		}
		#endregion
		/// <summary>
		/// Identifies if any grid's row is showing master-detail buttons.
		/// </summary>
		/// <value>True, if any row is showing master-detail buttons; otherwise, false.</value>
		[Browsable(false)]
		public bool IsShowDetailButtons { get { return AllowMasterDetail && OptionsView.ShowDetailButtons && GetDetailInfo(InvalidRowHandle, true) != null; } }
		/// <summary>
		/// Gets or sets how far the grid is scrolled horizontally (in pixels). This property is not in effect when the OptionsView.ColumnAutoWidth is enabled.
		/// </summary>
		/// <value>The number of pixels to scroll.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int LeftCoord { 
			get { return OptionsView.ColumnAutoWidth ? 0 : leftCoord; } 
			set {
				// The largest offset is the full scroll range minus the visible column panel
				// width, so the last column can line up with the right edge. Example: range 1200
				// and panel 800 give at most 400.
				int maxLeftCoord = CalcHScrollRange() - ViewInfo.ViewRects.ColumnPanelWidth;
				if(value > maxLeftCoord) 
					value = maxLeftCoord;
				// This runs after the upper clamp, so a range smaller than the panel (a negative
				// maximum) still ends at 0. With ColumnAutoWidth the offset is always 0, which
				// matches the getter.
				if(value < 0 || OptionsView.ColumnAutoWidth) 
					value = 0;
				if(LeftCoord == value) return;
				// The active editor is closed before the columns shift, so it is never left over a
				// cell that has scrolled.
				CloseEditor();
				leftCoord = value;
				DoLeftCoordChanged();
			}
		}
		/// <summary>
		/// Gets the the column which caption has been pressed by a user.
		/// </summary>
		/// <value>A Columns.GridColumn object that represents the pressed column.</value>
		[Browsable(false)]
		public GridColumn PressedColumn {
			get {
				// The column is known only while a header is held down. It comes from the hit info
				// recorded at the mouse-down point.
				if(State == GridState.ColumnDown)
					return (Handler as GridHandler).DownPointHitInfo.Column;
				return null;
			}
		}
		/// <summary>
		/// Gets or sets the top row index.
		/// </summary>
		/// <value>The row index at the top.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int TopRowIndex {
			get { return topRowIndex; }
			set {
				// This is clamped to the last row first and then to 0, so an empty view (RowCount
				// 0) gives 0, not -1.
				if(value >= RowCount) value = RowCount - 1;
				if(value < 0) value = 0;
				if(value == TopRowIndex) return;
				// The value is already in range here, so the flag is cleared before
				// CheckTopRowIndex adjusts it and it is applied.
				requireCheckTopRowIndex = false;
				InternalSetTopRowIndex(CheckTopRowIndex(value));
			}
		}

		public override void SynchronizeData(BaseView viewSource) {
			if(viewSource == null) return;
			// Synchronization and the data update are opened before any change and closed in
			// reverse order in the outer finally, even when the source is not a GridView.
			this.BeginSynchronization();
			this.BeginDataUpdate();
			try {
				// lockSummary and the TotalSummary update hold back summary recalculation while
				// the base data and GroupSummary are copied. SynchronizeSummary then runs once,
				// after the lock is released.
				this.lockSummary++;
				this.TotalSummary.BeginUpdate();
				try {
					base.SynchronizeData(viewSource);
					GridView gv = viewSource as GridView;
					// A source of another view type only gets the base synchronization. The
					// finally blocks still run.
					if(gv == null) return;
					this.GroupSummary.Assign(gv.GroupSummary);
				} finally {
					// CancelUpdate closes the TotalSummary update, and the single
					// SynchronizeSummary below brings the summaries up to date.
					this.TotalSummary.CancelUpdate();
					this.lockSummary--;
					SynchronizeSummary();
				}
			} finally {
				// The argument passed here is true.
				EndDataUpdateCore(true);
				this.EndSynchronization();
			}
		}
		/// <summary>
		/// Visual settings are copied inside BeginUpdate/EndUpdate, so the layout is refreshed once
		/// at the end rather than for every property.
		/// </summary>
		public override void SynchronizeVisual(BaseView viewSource) {
			if(viewSource == null) return;
			this.BeginSynchronization();
			this.BeginUpdate();
			try {
				base.SynchronizeVisual(viewSource);
				GridView gv = viewSource as GridView;
				if(gv == null) return;
				SyncGridProperties(gv);
			}finally {
				this.EndUpdate();
				this.EndSynchronization();
			}
		}

		protected override void OnResetSerializationProperties(OptionsLayoutBase options) {
			base.OnResetSerializationProperties(options);
			OptionsLayoutGrid glayout = options as OptionsLayoutGrid;
			// A null or non-grid options object is treated the same as StoreAllOptions, so every
			// grid option group is reset.
			if (glayout == null || glayout.StoreAllOptions) {
				OptionsPrint.Reset();
				OptionsHint.Reset();
				OptionsDetail.Reset();
				OptionsCustomization.Reset();
				OptionsNavigation.Reset();
				OptionsPrint.Reset();
				OptionsMenu.Reset();
			}
		}
		
		/// <summary>
		/// Fields are written directly, bypassing the setters. No clamping, no OnPropertiesChanged
		/// and no previewFieldHandle reset happen here, and the values are taken as already valid
		/// in the source view. The caller's BeginUpdate/EndUpdate handles the refresh.
		/// </summary>
		void SyncGridProperties(GridView gv) {
			this.bestFitMaxRowCount	= gv.BestFitMaxRowCount;
			this.childGridLevelName 		= gv.ChildGridLevelName;
			this.columnPanelRowHeight 	= gv.ColumnPanelRowHeight;
			this.customizationFormBounds 	= gv.CustomizationFormBounds;
			this.fixedLineWidth			 	= gv.FixedLineWidth;
			this.focusRectStyle 			= gv.FocusRectStyle;
			this.footerPanelHeight 			= gv.FooterPanelHeight;
			this.groupFooterShowMode 		= gv.GroupFooterShowMode;
			this.groupFormat				= gv.GroupFormat;
			this.newItemRowText				= gv.NewItemRowText;
			this.groupPanelText			 	= gv.GroupPanelText;
			this.groupRowHeight 			= gv.GroupRowHeight;
			this.horzScrollStep 			= gv.HorzScrollStep;
			this.horzScrollVisibility 		= gv.HorzScrollVisibility;
			this.indicatorWidth 			= gv.IndicatorWidth;
			this.previewFieldName 			= gv.PreviewFieldName;
			this.previewLineCount 			= gv.PreviewLineCount;
			this.levelIndent 				= gv.LevelIndent;
			this.previewIndent 				= gv.PreviewIndent;
			this.rowHeight 					= gv.RowHeight;
			this.rowSeparatorHeight 		= gv.RowSeparatorHeight;
			this.scrollStyle			 	= gv.ScrollStyle;
			this.vertScrollTipFieldName	 	= gv.VertScrollTipFieldName;
			this.vertScrollVisibility 		= gv.VertScrollVisibility;
			this.defaultRelationIndex		= gv.DefaultRelationIndex;

			OptionsCustomization.Assign(gv.OptionsCustomization);
			OptionsDetail.Assign(gv.OptionsDetail);
			OptionsHint.Assign(gv.OptionsHint);
			OptionsMenu.Assign(gv.OptionsMenu);
			OptionsNavigation.Assign(gv.OptionsNavigation);
			OptionsPrint.Assign(gv.OptionsPrint);
			
			// The handler is removed from the old styles object before it is replaced, so that
			// object no longer raises changes into this view. The clone is then subscribed, so
			// later edits here do not affect the source view's styles.
			viewStyles.Changed -= new EventHandler(OnViewStyles_Changed);
			viewStyles = gv.ViewStyles.Clone() as ViewStyles;
			viewStyles.Changed += new EventHandler(OnViewStyles_Changed);
		}

		public override void Assign(BaseView v, bool copyEvents) {
			if(v == null) return;
			BeginUpdate();
			try {
				// Summary processing is locked during the base copy, so a half-copied state does
				// not trigger a recalculation. The counter is released in finally even if the copy
				// throws.
				lockSummary++;
				try {
					base.Assign(v, copyEvents);
				} finally {
					lockSummary--;
				}
				GridView gv = v as GridView;
				if(gv != null) {
					lockSummary++;
					try {
						SyncGridProperties(gv);
						// Group summaries are copied unless both collections are already empty.
						if(GroupSummary.Count != gv.GroupSummary.Count || gv.GroupSummary.Count > 0)
							GroupSummary.Assign(gv.GroupSummary);
					} finally {
						lockSummary--;
						// SynchronizeSummary runs once, after the lock counter has been
						// decremented.
						SynchronizeSummary();
					}
					if(copyEvents) {
						// Each handler list stored in the source view's Events under these keys is
						// added to this view's own list. Existing handlers here are kept rather
						// than replaced.
						object[] eventKeys = new object[] {
							cellMerge, customColumnGroup, dragObjectDrop, dragObjectStart, dragObjectOver,
							calcPreviewText, measurePreviewHeight, calcRowHeight, customDrawCell, customDrawColumnHeader,
							customDrawFooter, customDrawFooterCell, customDrawGroupPanel, customDrawGroupRow,
							customDrawRowFooter, customDrawRowFooterCell, customDrawRowIndicator, customDrawRowPreview,
							customRowCellEdit, customSummaryCalculate, customSummaryExists, gridMenuItemClick,
							groupLevelStyle, groupRowCollapsed, groupRowCollapsing, groupRowExpanded, groupRowExpanding,
							leftCoordChanged, columnWidthChanged, masterRowCollapsed, masterRowCollapsing, masterRowEmpty,
							masterRowExpanded, masterRowExpanding, masterRowGetChildList, masterRowGetLevelDefaultView,
							masterRowGetRelationCount, masterRowGetRelationName, masterRowGetRelationDisplayCaption,
							rowCellStyle, rowStyle, hideCustomizationForm, showCustomizationForm, showGridMenu, topRowChanged
						};
						// Events.AddHandler adds to the handlers already in this view's list, so
						// assigning twice with copyEvents adds the same handlers twice.
						foreach(object eventKey in eventKeys)
							Events.AddHandler(eventKey, gv.Events[eventKey]);
					}
				}
			} finally {
				EndUpdate();
			}
		}

		#region legacy options
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("You must use the OptionsBehavior, OptionsNavigation, OptionsDetail, OptionsSelection, OptionsCustomization properties instead")]
		public BehaviorOptionsFlags BehaviorOptions {
			get { return BehaviorOptionsFlags.None; }
			set { 
				if(IsLoading) {
					OptionsBehavior.ConvertFromFlags(value);
					// RowAutoHeight and MultiSelect live in other option groups, so they are taken
					// from the flags directly. The flags are applied only while loading. Otherwise
					// setting this does nothing, and the getter always returns None.
					OptionsView.RowAutoHeight = ((value & BehaviorOptionsFlags.RowAutoHeight) != 0);
					OptionsSelection.MultiSelect = ((value & BehaviorOptionsFlags.MultiSelect) != 0);
					OptionsDetail.ConvertFromFlags(value);
					OptionsNavigation.ConvertFromFlags(value);
					OptionsCustomization.ConvertFromFlags(value);
				}
			}
		}		
		/// <summary>
		/// Gets or sets styles of different elements within the grid's View.
		/// </summary>
		/// <value>A Controls.GridViewStyles object with properties specifying styles of the elements within the grid's View.</value>
		[Editor("DevExpress.XtraGrid.Utils.GridStylesEditor, DevExpress.XtraGrid.v6.2.Design", typeof(System.Drawing.Design.UITypeEditor)),
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance")]
		public override DevExpress.Utils.ViewStyles ViewStyles { 
			get { return viewStyles; }
		}
		#endregion

		/// <summary>
		/// Sets the widths of all resizable columns to fit their contents.
		/// </summary>
		public virtual void BestFitColumns() {
			// The previous cursor is restored in finally, even if measuring a column throws.
			Cursor prevCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try {
				// This ensures the view is loaded before column widths are measured.
				CheckLoaded();
				foreach(GridColumn column in Columns) {
					if(!CanResizeColumn(column)) continue;
					int bestWidth = ViewInfo.CalcColumnBestWidth(column);
					// The private width field is set directly, so each column changes without its
					// own notification. The measured width is raised to the column's minimum if
					// needed. Example: minimum 20 and measured 12 give 20.
					column.width = Math.Max(GetColumnMinWidth(column), bestWidth);
				}
				// The widths are recalculated and the layout is refreshed once, after all columns
				// are set.
				ViewInfo.RecalcColumnWidthes();
				LayoutChanged();
			} finally {
				Cursor.Current = prevCursor;
			}
		}

		/// <summary>
		/// Calculates the control/element at the specified coordinates within a view.
		/// </summary>
		/// <param name="x">The x coordinate relative to the view of the element or control being queried.</param>
		/// <param name="y">The y coordinate relative to the view of the element or control being queried.</param>
		/// <returns>A Views.Grid.ViewInfo.GridHitInfo object.</returns>
		public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo CalcHitInfo(int x, int y) {
			return CalcHitInfo(new Point(x, y));
		}
		/// <summary>
		/// Calculates the control/element at the specified point within a view.
		/// </summary>
		/// <param name="pt">A Point object that represents the location in the View being examined.</param>
		/// <returns>A Views.Grid.ViewInfo.GridHitInfo object.</returns>
		new public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo CalcHitInfo(System.Drawing.Point pt) {
			return base.CalcHitInfo(pt) as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo;
		}
		protected override DevExpress.XtraGrid.Views.Base.ViewInfo.BaseHitInfo CalcHitInfoCore(Point pt) { return ViewInfo.CalcHitInfo(pt); }
		public virtual bool CanDragColumn(GridColumn column) {
			// Outside design mode, the column and the view must both allow moving. In design mode
			// both flags are ignored.
			if(!GridControl.IsDesignMode && (!column.OptionsColumn.AllowMove || !OptionsCustomization.AllowColumnMoving)) return false;
			// Dragging is always allowed with more than one visible column or with no grouping.
			if(VisibleColumns.Count > 1 || SortInfo.GroupCount == 0) return true;
			// With only one visible column and grouping active, only a grouped or hidden column
			// may be dragged. Moving the last visible column out is refused.
			if(column.GroupIndex > -1 || column.VisibleIndex < 0) return true;
			return false; 
		}

		/// <summary>
		/// Identifies whether it's possible to expand specified master row.
		/// </summary>
		/// <param name="rowHandle">Any value defining row, when determining if this row can be exanded.</param>
		/// <returns>True if specified row can be expanded; false otherwise.</returns>
		public virtual bool CanExpandMasterRow(int rowHandle) {
			// The relation tried is the one returned by CalcDefaultRelationIndex for this row.
			return CanExpandMasterRowEx(rowHandle, CalcDefaultRelationIndex(rowHandle));
		}

		/// <summary>
		/// Determines if master row may be expanded
		/// </summary>
		/// <param name="rowHandle">Row index</param>
		/// <param name="relationIndex">Relation Index</param>
		/// <returns></returns>
		public virtual bool CanExpandMasterRowEx(int rowHandle, int relationIndex) {
			if(!IsMasterRow(rowHandle)) return false;
			bool allow = true;
			// When empty details are disallowed, the row counts as expandable only if it is not
			// reported empty and its detail list has at least one item. A null list counts as
			// empty.
			if(!OptionsDetail.AllowExpandEmptyDetails) {
				allow = false;
				if (!IsMasterRowEmptyEx(rowHandle, relationIndex)) {
					IList list = DataController.GetDetailList(rowHandle, relationIndex);
					if(list != null && list.Count > 0) allow = true;
				}
			}
			// With ShowOnlyPredefinedDetails, the relation must also appear among the row's detail
			// infos. Otherwise the earlier result is discarded and the answer is false.
			if(GridControl.ShowOnlyPredefinedDetails) {
				GridDetailInfo[] ds = GetDetailInfo(rowHandle, true);
				if(ds == null || ds.Length == 0) allow = false;
				else {
					bool allowedSoFar = allow;
					allow = false;
					foreach(GridDetailInfo info in ds)
						if(info.RelationIndex == relationIndex) {
							allow = allowedSoFar;
							break;
						}
				}
			}
			// The masterRowExpanding handlers see the computed result and may override it either
			// way, so their answer is final.
			MasterRowCanExpandEventHandler handler = (MasterRowCanExpandEventHandler)this.Events[masterRowExpanding];
			if(handler != null) {
				MasterRowCanExpandEventArgs e = new MasterRowCanExpandEventArgs(rowHandle, relationIndex, allow);
				handler(this, e);
				allow = e.Allow;
			}
			return allow;
		}
		/// <summary>
		/// Determines if the master row can be collapsed 
		/// </summary>
		/// <param name="rowHandle">The rows' index</param>
		/// <param name="relationIndex">current relation index</param>
		/// <returns></returns>
		public virtual bool CanCollapseMasterRowEx(int rowHandle, int relationIndex) {
			// A row not expanded on this relation is never collapsible, and no handler is called
			// for it.
			if(!GetMasterRowExpandedEx(rowHandle, relationIndex)) return false;
			MasterRowCanExpandEventHandler handler = (MasterRowCanExpandEventHandler)this.Events[masterRowCollapsing];
			if(handler != null) {
				// Collapsing is allowed by default. The masterRowCollapsing handlers can only
				// change that default.
				MasterRowCanExpandEventArgs e = new MasterRowCanExpandEventArgs(rowHandle, relationIndex, true);
				handler(this, e);
				return e.Allow;
			}
			return true;
		}
		/// <summary>
		/// Determines if the specified column could change its width now.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <returns>True if it's possible to resize specified column; false otherwise.</returns>
		public override bool CanResizeColumn(GridColumn column) {
			if(column == null || !OptionsCustomization.AllowColumnResizing) return false;
			// In design mode the per-column AllowSize flag is ignored, but the view-wide
			// AllowColumnResizing still applies.
			return column.OptionsColumn.AllowSize || IsDesignMode;
		}
	}
}
