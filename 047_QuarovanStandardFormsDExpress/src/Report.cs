/*
 * Builds a printable XtraReport from any object by walking the ordered ReportItems list, where
 * each item names a property of the source type and how to render it: title, chapter heading,
 * label/value row, image, property grid, table or nested report. The public CreateDocument sets up
 * the page header and footer, resets the static chapter counters and unbinds components from the
 * previous run. It then calls the recursive private CreateDocument, which adds labels and nested
 * DetailReportBand sections, binds them through BindSupport and finally assigns the source object
 * to the containing band. Nested reports registered with ReportManager recurse with level + 1 and
 * add to the caller's bindedComponents list. CreateIndex walks the same items to build a
 * ReportChapter tree in MainChapter without creating any controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Describes how one source type is laid out; instances are looked up per type through
    /// ReportManager when nested values or list elements are rendered.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// Row pitch of the layout: each label row, chapter step and footer offset uses it. Cells
        /// from CreateCell are set to 23, so bordered cells in consecutive rows overlap by one
        /// unit.
        /// </summary>
        private const int cellHeight = 22;

        /// <summary>
        /// Chapter numbering counters used by GetPrefix. They are static, so they are shared by
        /// every Report instance and every nested call, and only the public CreateDocument resets
        /// them.
        /// </summary>
        private static int level1;
        private static int level2;
        private static int level3;

        /// <summary>
        /// Every component bound during the last CreateDocument run, including those created by
        /// nested reports, which receive this same list. The next run unbinds them all before
        /// building again.
        /// </summary>
        private readonly List<Component> bindedComponents = new List<Component>();

        /// <summary>
        /// Rendering order follows this list; a chapter visibility setting on one item carries over
        /// to the following items that have no Chapter of their own.
        /// </summary>
        public List<ReportItem> ReportItems { get; } = new List<ReportItem>();

        /// <summary>
        /// Kept out of XML serialization; CreateIndex replaces it with a freshly built tree.
        /// </summary>
        [XmlIgnore]
        public ReportChapter MainChapter { get; private set; } = new ReportChapter();

        /// <summary>
        /// Properties[0] is the property read from the source object; for PropertyGrid and
        /// PropertyList items the whole array selects which properties appear in the grid.
        /// </summary>
        public void Add(ReportItemType reportItemType, Type type, params string[] properties)
        {
            ReportItems.Add(new ReportItem(reportItemType, type, properties));
        }

        /// <summary>
        /// Picks an item type from each property's declared type, in this order: any IList becomes
        /// a Table, value types a Property, Image an Image, and everything else (strings included)
        /// Auto. Auto is resolved per value at render time. Names that PropertyInfoSupport cannot
        /// resolve are skipped with nothing added.
        /// </summary>
        public void AddProperties(Type type, params string[] properties)
        {
            foreach (string propertyName in properties)
            {
                BindPropertyInfo propertyInfo = PropertyInfoSupport.GetPropertyInfo(type, propertyName);

                if (propertyInfo == null)
                {
                    continue;
                }

                if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType))
                {
                    Add(ReportItemType.Table, type, propertyName);
                }
                else if (propertyInfo.PropertyType.IsValueType)
                {
                    Add(ReportItemType.Property, type, propertyName);
                }
                else if (propertyInfo.PropertyType.Equals(typeof(Image)))
                {
                    Add(ReportItemType.Image, type, propertyName);
                }
                else
                {
                    Add(ReportItemType.Auto, type, propertyName);
                }
            }
        }

        /// <summary>
        /// Builds a new report on every call and returns it with its pages already generated by
        /// report.CreateDocument().
        /// </summary>
        public XtraReport CreateDocument(object source)
        {
            XtraReport report = new XtraReport();

            DetailBand detail = new DetailBand();

            PageHeaderBand pageHeader = new PageHeaderBand
            {
                Height = 40
            };

            PageFooterBand pageFooter = new PageFooterBand
            {
                Height = 40
            };

            // These are the root bands; nested sections made later by CreateDetailBandForProperty
            // are appended to this same root report.
            report.Bands.AddRange(new Band[] {detail, pageHeader, pageFooter});

            // Header shows company on the left and product on the right, footer shows date on the
            // left and version on the right.
            CreateHeader(pageHeader, HeaderInfoType.Company, HeaderInfoType.Product);
            CreateHeader(pageFooter, HeaderInfoType.Date, HeaderInfoType.Version);

            // Numbering restarts at 1 for each document; this has to happen before the recursion
            // because each CreateChapter call advances the counters through GetPrefix.
            level1 = 0;
            level2 = 0;
            level3 = 0;

            // Bindings from the previous document are released before the list is cleared and
            // refilled, so no component from an old report stays bound.
            foreach (Component component in bindedComponents)
            {
                BindSupport.Unbind(component);
            }

            bindedComponents.Clear();

            // Level 1 marks the top level; the XtraReport itself is the parent that receives the
            // source object at the end.
            CreateDocument(source, report, detail, 1, bindedComponents);

            report.CreateDocument();

            return report;
        }

        /// <summary>
        /// The tree is built into a new root and assigned only at the end, so MainChapter keeps its
        /// previous tree until the walk finishes, and also if the walk throws.
        /// </summary>
        public void CreateIndex(object source)
        {
            ReportChapter rootChapter = new ReportChapter();

            rootChapter.Name = "Main";

            CreateIndex(source, rootChapter, 0);

            MainChapter = rootChapter;
        }

        /// <summary>
        /// Renders one source object. Top-level controls go into detail, and parent is the
        /// container that gets the source through BindSupport.Assign at the end, so every binding
        /// under it resolves against source. The level parameter drives heading size and numbering
        /// for nested sections. The controlIndex used for "FieldN" names starts at 0 in each call.
        /// </summary>
        private void CreateDocument(object source, XtraReportBase parent, Band detail, int level,
                                    List<Component> bindedComponents)
        {
            // A null source adds nothing and skips the final Assign.
            if (source == null)
            {
                return;
            }

            Type type = source.GetType();
            // Page width and margins always come from the outermost report, even in nested calls.
            XtraReport report = detail.RootReport;

            int top = 0;
            int controlIndex = 0;
            int cellWidth = GetCellWidth(report);
            bool chapterVisibility = true;

            foreach (ReportItem reportItem in ReportItems)
            {
                // An item with a Chapter sets the flag, and later items without one inherit it; a
                // null Visible counts as visible. Example: items A (hidden chapter), B (no
                // chapter), C (visible chapter) render only C.
                if (reportItem.Chapter != null)
                {
                    chapterVisibility = !reportItem.Chapter.Visible.HasValue || reportItem.Chapter.Visible.Value;
                }

                // Items without property names use an empty name, which always passes the
                // visibility check below.
                string propertyName = reportItem.Properties.Length > 0 ? reportItem.Properties[0] : "";

                // The item is drawn when it has no property name, the source does not implement
                // IVisibleEnabled, or the source reports that property as visible, and in every
                // case only while the chapter flag is true.
                if ((string.IsNullOrEmpty(propertyName) ||
                     !(source is IVisibleEnabled) ||
                     ((IVisibleEnabled) source).IsVisible(propertyName)) &&
                    chapterVisibility)
                {
                    BindPropertyInfo bindPropertyInfo = PropertyInfoSupport.GetPropertyInfo(type, propertyName);
                    // Target stays null when the property does not resolve on the runtime type of
                    // the source.
                    object target = (bindPropertyInfo != null) ? bindPropertyInfo.GetValue(source) : null;

                    ReportItemType reportItemType = reportItem.ReportItemType;

                    // Auto is resolved for each value: a report registered for the value's runtime
                    // type makes it a SubReport, otherwise a SubPropertyGrid. A null value skips
                    // the item entirely.
                    if (reportItemType == ReportItemType.Auto)
                    {
                        if (target == null)
                        {
                            continue;
                        }

                        if (ReportManager.GetRegisteredReport(target.GetType()) != null)
                        {
                            reportItemType = ReportItemType.SubReport;
                        }
                        else
                        {
                            reportItemType = ReportItemType.SubPropertyGrid;
                        }
                    }

                    switch (reportItemType)
                    {
                        // Title is a bold 12pt centered label across the full content width, bound
                        // to the property value.
                        case ReportItemType.Title:
                            XRLabel subTitleLabel = CreateLabel(detail, controlIndex++, top, 0, reportItem.Type,
                                                                propertyName, BindingType.Value, bindedComponents);
                            subTitleLabel.Font = new Font("Tahoma", 12, FontStyle.Bold);
                            subTitleLabel.TextAlignment = TextAlignment.MiddleCenter;
                            subTitleLabel.AutoWidth = false;
                            // Content width is page width minus both margins, for example 850 -
                            // 100 - 100 = 650.
                            subTitleLabel.Width =
                                Convert.ToInt32(report.PageWidth - report.Margins.Left - report.Margins.Right);
                            top += cellHeight;
                            break;

                        case ReportItemType.SubTitle:
                            XRLabel label = CreateLabel(detail, controlIndex++, top, 0, reportItem.Type,
                                                        propertyName, BindingType.Value, bindedComponents);
                            label.TextAlignment = TextAlignment.MiddleCenter;
                            label.AutoWidth = false;
                            label.Width = Convert.ToInt32(report.PageWidth - report.Margins.Left - report.Margins.Right);
                            top += cellHeight;
                            break;

                        // Chapter headings go straight into this detail band; 44 is twice
                        // cellHeight, matching the top and bottom padding that CreateChapter gives
                        // the label.
                        case ReportItemType.Chapter1:
                            CreateChapter(detail, parent, controlIndex++, top, reportItem.Type, propertyName, 1,
                                          bindedComponents);
                            top += 44;
                            break;

                        case ReportItemType.Chapter2:
                            CreateChapter(detail, parent, controlIndex++, top, reportItem.Type, propertyName, 2,
                                          bindedComponents);
                            top += 44;
                            break;

                        case ReportItemType.Chapter3:
                            CreateChapter(detail, parent, controlIndex++, top, reportItem.Type, propertyName, 3,
                                          bindedComponents);
                            top += 44;
                            break;

                        // Image is a picture box of fixed height 300 at full content width, bound
                        // to the value; top moves down by its height.
                        case ReportItemType.Image:
                            XRPictureBox ins = new XRPictureBox
                            {
                                Name = "Field" + controlIndex++.ToString(),
                                Font = new Font("Tahoma", 12, FontStyle.Regular),
                                Width = Convert.ToInt32(report.PageWidth - report.Margins.Left - report.Margins.Right),
                                Height = 300,
                                Top = top
                            };

                            top += ins.Height;

                            BindSupport.Bind(report, ins, reportItem.Type, propertyName, BindingType.Value);
                            bindedComponents.Add(ins);

                            detail.Controls.Add(ins);
                            break;

                        // Property is one row with the caption and unit at x = 0 and the value at
                        // x = 150.
                        case ReportItemType.Property:
                            CreateLabel(detail, controlIndex++, top, 0, reportItem.Type, propertyName,
                                        BindingType.LabelAndUnit, bindedComponents);
                            CreateLabel(detail, controlIndex++, top, 150, reportItem.Type, propertyName,
                                        BindingType.Value, bindedComponents);
                            top += cellHeight;
                            break;

                        // PropertyList lists the source itself, using the item's chosen properties
                        // or all properties of its Type. SubPropertyList lists the property's
                        // value with all properties of the value's runtime type. Both draw one
                        // caption/value row per property inside a new nested section.
                        case ReportItemType.PropertyList:
                        case ReportItemType.SubPropertyList:
                            bool isPropertyList = reportItemType == ReportItemType.PropertyList;

                            object target_ = isPropertyList ? source : target;

                            if (target_ == null)
                            {
                                continue;
                            }
                            BindPropertyInfo[] properties = isPropertyList
                                                                ? GetGridProperties(reportItem)
                                                                : PropertyInfoSupport.GetProperties(target_.GetType())
                                                                                     .ToArray();

                            // The section is added to the root report, not to parent, at the
                            // current top.
                            DetailBand detail_ = CreateDetailBandForProperty(report, reportItem.Type, propertyName, top,
                                                                             bindedComponents);

                            top += cellHeight;

                            // Only SubPropertyList gets a header band with a chapter heading at
                            // the current level.
                            if (reportItem.ReportItemType == ReportItemType.SubPropertyList)
                            {
                                ReportHeaderBand header = CreateHeaderBand(detail_);

                                CreateChapter(header, parent, controlIndex++, 0, reportItem.Type,
                                              reportItem.Properties[0], level, bindedComponents);
                            }

                            for (int i = 0; i < properties.Length; i++)
                            {
                                BindPropertyInfo propertyInfo = properties[i];

                                // Color properties are skipped, and so is any property that
                                // carries a BrowsableAttribute, whatever that attribute's value.
                                if (propertyInfo.PropertyType.Equals(typeof(Color)) ||
                                    Attribute.IsDefined(propertyInfo, typeof(BrowsableAttribute), true))
                                {
                                    continue;
                                }

                                if (!propertyInfo.IsVisible(target_))
                                {
                                    continue;
                                }

                                // Numeric captions for double and int include the unit.
                                BindingType bindingType = propertyInfo.PropertyType.Equals(typeof(double)) ||
                                                          propertyInfo.PropertyType.Equals(typeof(int))
                                                              ? BindingType.LabelAndUnit
                                                              : BindingType.Label;

                                CreateLabel(detail_, controlIndex++, top, 0, reportItem.Type, properties[i].Name,
                                            bindingType, bindedComponents);

                                CreateLabel(detail_, controlIndex++, top, 150, reportItem.Type, properties[i].Name,
                                            BindingType.Value, bindedComponents);

                                top += cellHeight;
                            }

                            // The listed object becomes the data of the nested DetailReportBand,
                            // which the labels above were bound against through band.Parent.
                            BindSupport.Assign(detail_.Parent, target_);
                            break;

                        // Lays out caption/value cell pairs side by side and wraps to a new row
                        // when the next pair would not fit. Strings longer than 32 characters take
                        // the rest of the row on their own.
                        case ReportItemType.PropertyGrid:
                        case ReportItemType.SubPropertyGrid:

                            // This compares the item's declared type, so an Auto item that
                            // resolved to SubPropertyGrid also takes the property value.
                            object target2 = reportItem.ReportItemType == ReportItemType.PropertyGrid
                                                 ? source
                                                 : target;

                            if (target2 == null)
                            {
                                continue;
                            }

                            BindPropertyInfo[] gridProperties =
                                reportItemType == ReportItemType.PropertyGrid
                                    ? GetGridProperties(reportItem)
                                    : PropertyInfoSupport.GetProperties(target2.GetType()).ToArray();

                            // The grid section is created at top 0 and its rows use top2, which
                            // also starts at 0, so row offsets are relative to the section.
                            DetailBand detail2 = CreateDetailBandForProperty(report, reportItem.Type, propertyName, 0,
                                                                             bindedComponents);

                            int top2 = 0;

                            if (reportItemType == ReportItemType.SubPropertyGrid)
                            {
                                ReportHeaderBand header = CreateHeaderBand(detail2);

                                CreateChapter(header, parent, controlIndex++, 0, reportItem.Type,
                                              reportItem.Properties[0], level, bindedComponents);
                            }

                            int left2 = 0;

                            for (int i = 0; i < gridProperties.Length; i++)
                            {
                                BindPropertyInfo propertyInfo = gridProperties[i];

                                if (propertyInfo.PropertyType.Equals(typeof(Color)) ||
                                    Attribute.IsDefined(propertyInfo, typeof(BrowsableAttribute), true))
                                {
                                    continue;
                                }

                                if (!propertyInfo.IsVisible(target2))
                                {
                                    continue;
                                }

                                // This is the width of the value cell; the caption cell is always
                                // cellWidth + 1 wide.
                                int labelWidth = cellWidth;

                                bool bigProperty = IsBigProperty(propertyInfo, target2);

                                if (bigProperty)
                                {
                                    labelWidth = Convert.ToInt32(report.PageWidth - report.Margins.Left -
                                                                 report.Margins.Right - cellWidth);

                                    // A long string never shares a row, so a partly filled row is
                                    // closed before it.
                                    if (left2 > 0)
                                    {
                                        left2 = 0;
                                        top2 += cellHeight;
                                    }
                                }

                                // Caption spans [left2, left2 + cellWidth + 1) with all borders
                                // and the value starts right after it. With content width 650 and
                                // cellWidth 162, a long value gets 488, which CreateCell clamps to
                                // 650 - 163 = 487.
                                CreateCell(detail2, controlIndex++, top2, left2, cellWidth + 1, bigProperty, true,
                                           propertyInfo, BindingType.Label, bindedComponents);

                                CreateCell(detail2, controlIndex++, top2, left2 + cellWidth + 1, labelWidth, bigProperty,
                                           false, propertyInfo, BindingType.Value, bindedComponents);

                                // Each pair uses two cell widths; with 650 and 162 the row wraps
                                // after the second pair because 648 > 650 - 324.
                                left2 += 2 * cellWidth;

                                if (bigProperty ||
                                    left2 > report.PageWidth - report.Margins.Left - report.Margins.Right - 2 * cellWidth)
                                {
                                    left2 = 0;
                                    top2 += cellHeight;
                                }
                            }

                            BindSupport.Assign(detail2.Parent, target2);
                            break;

                        // The element type comes from the property's declared generic argument. If
                        // a report is registered for that type, each element gets its own nested
                        // section rendered by that report. Otherwise one flat table is built, with
                        // column captions in a group header and one detail row per element taken
                        // from DataSource.
                        case ReportItemType.Table:

                            // Requires the property to be a generic list type, since its first
                            // generic argument is read.
                            Report reportTable = ReportManager.GetRegisteredReport(
                                reportItem.Type.GetProperty(propertyName).PropertyType.GetGenericArguments()[0]);

                            IList list = (IList) target;

                            if (reportTable == null)
                            {
                                DetailBand tableDetail_ = CreateDetailBandForProperty(report, reportItem.Type,
                                                                                      propertyName, top, bindedComponents);
                                top += cellHeight;

                                ReportHeaderBand header = CreateHeaderBand(tableDetail_);

                                CreateChapter(header, parent, controlIndex++, 0, reportItem.Type, reportItem.Properties[0],
                                              level, bindedComponents);

                                // Placed one row below the heading; its BeforePrint handler shows
                                // the text or collapses the label depending on the section's data.
                                CreateNoDataLabel(header, controlIndex++, cellHeight, 0);

                                // The zero-height group header holds the column captions and is
                                // repeated on every page, so the titles reappear after page
                                // breaks.
                                GroupHeaderBand group = new GroupHeaderBand();
                                group.Height = 0;
                                group.CanGrow = false;
                                group.CanShrink = true;
                                group.RepeatEveryPage = true;
                                group.KeepTogether = true;

                                GroupField groupField = new GroupField();
                                groupField.FieldName = "Group" + controlIndex.ToString();
                                group.GroupFields.Add(groupField);

                                tableDetail_.Parent.Controls.Add(group);

                                int top1 = 0;
                                int left1 = 0;

                                // With a null list there are no columns, so the element loop below
                                // never reads the null list.
                                foreach (BindPropertyInfo propertyInfo in target == null
                                                                              ? new BindPropertyInfo[0]
                                                                              : GetTableProperties((IList) target))
                                {
                                    bool hasVisible = false;

                                    // A column is drawn only if at least one element reports it
                                    // visible.
                                    foreach (object o in list)
                                    {
                                        if (propertyInfo.IsVisible(o))
                                        {
                                            hasVisible = true;
                                            break;
                                        }
                                    }

                                    if (hasVisible)
                                    {
                                        int width = cellWidth;

                                        bool bigProperty = IsBigProperty(propertyInfo, target);

                                        // A property named "Name" spans the whole content width;
                                        // CreateCell draws it bold with only a black top border,
                                        // so it heads each record.
                                        if (propertyInfo.Name.Equals("Name"))
                                        {
                                            width =
                                                Convert.ToInt32(report.PageWidth -
                                                                report.RootReport.Margins.Left -
                                                                report.RootReport.Margins.Right);
                                        }
                                        else if (bigProperty)
                                        {
                                            width = Convert.ToInt32(report.PageWidth - report.Margins.Left -
                                                                    report.Margins.Right);

                                            if (left1 > 0)
                                            {
                                                left1 = 0;
                                                top1 += cellHeight;
                                            }
                                        }

                                        // Caption and value use the same coordinates in the group
                                        // header and the detail band, so each value sits under its
                                        // caption.
                                        CreateCell(group, controlIndex++, top1, left1, width + 1, bigProperty, true,
                                                   propertyInfo, BindingType.Label, bindedComponents);

                                        CreateCell(tableDetail_, controlIndex++, top1, left1, width + 1, bigProperty, true,
                                                   propertyInfo, BindingType.Value, bindedComponents);

                                        left1 += width;

                                        // With width 650 and cellWidth 162, the row wraps after
                                        // the fourth column because 648 > 488, while 486 after the
                                        // third does not.
                                        if (left1 > report.PageWidth - report.Margins.Left - report.Margins.Right - cellWidth)
                                        {
                                            left1 = 0;
                                            top1 += cellHeight;
                                        }
                                    }
                                }

                                ((DetailReportBand) tableDetail_.Parent).DataSource = target;
                            }
                            else
                            {
                                // One separate section with its own chapter heading is created per
                                // element, and the element is rendered by the registered report
                                // one level deeper.
                                foreach (object child in (IList) target)
                                {
                                    DetailBand tableDetail = CreateDetailBandForProperty(report, reportItem.Type,
                                                                                         propertyName, top,
                                                                                         bindedComponents);

                                    top += cellHeight;

                                    DetailReportBand detailReport = (DetailReportBand) tableDetail.Parent;

                                    ReportHeaderBand header = CreateHeaderBand(tableDetail);

                                    CreateChapter(header, parent, controlIndex++, 0, reportItem.Type, reportItem.Properties[0],
                                                  level, bindedComponents);

                                    reportTable.CreateDocument(child, detailReport, tableDetail, level + 1, bindedComponents);
                                }
                            }

                            break;

                        // The value is rendered by its registered report inside a new section
                        // whose zero-height header, able to grow, carries the chapter heading; top
                        // moves by one row before and one row after.
                        case ReportItemType.SubReport:

                            Report recordReport = ReportManager.GetRegisteredReport(target.GetType());

                            DetailBand recordDetail = CreateDetailBandForProperty(report, reportItem.Type, propertyName, top,
                                                                                  bindedComponents);

                            top += cellHeight;

                            DetailReportBand detailReport_ = (DetailReportBand) recordDetail.Parent;
                            ReportHeaderBand header_ = new ReportHeaderBand();
                            header_.Height = 0;
                            header_.CanGrow = true;
                            header_.CanShrink = true;

                            detailReport_.Controls.Add(header_);

                            CreateChapter(header_, parent, controlIndex++, 0, reportItem.Type, reportItem.Properties[0],
                                          level, bindedComponents);

                            recordReport.CreateDocument(target, detailReport_, recordDetail, level + 1, bindedComponents);

                            top += cellHeight;
                            break;
                    }
                }
            }

            // Binds everything created under parent to this source object; nested calls do this
            // for their own DetailReportBand.
            BindSupport.Assign(parent, source);
        }

        /// <summary>
        /// Descends level - 1 times, each time into the last subchapter, and creates an empty
        /// placeholder where none exists, then appends the chapter. Example: level 3 on an empty
        /// root adds two placeholders and puts the chapter at depth 3. Level 1 or lower appends
        /// directly to the root.
        /// </summary>
        private void AddToChapterTree(ReportChapter rootChapter, ReportChapter chapter, int level)
        {
            ReportChapter currentChapter = rootChapter;

            for (int i = 0; i < level - 1; i++)
            {
                if (currentChapter.SubChapters.Count == 0)
                {
                    ReportChapter chapter1 = new ReportChapter();

                    currentChapter.SubChapters.Add(chapter1);
                }

                currentChapter = currentChapter.SubChapters[currentChapter.SubChapters.Count - 1];
            }

            currentChapter.SubChapters.Add(chapter);
        }

        /// <summary>
        /// Uses the same visibility filter as rendering, but ignores chapter visibility. Depth is
        /// level + 1 for Title, level + 2 for Chapter1, and level + 3 for Chapter2, Chapter3,
        /// SubPropertyGrid and Table. Other item types add no entry.
        /// </summary>
        private void CreateIndex(object source, ReportChapter rootChapter, int level)
        {
            if (source == null)
            {
                return;
            }

            Type type = source.GetType();

            foreach (ReportItem reportItem in ReportItems)
            {
                string propertyName = reportItem.Properties.Length > 0 ? reportItem.Properties[0] : "";

                if (string.IsNullOrEmpty(propertyName) ||
                    !(source is IVisibleEnabled) ||
                    ((IVisibleEnabled) source).IsVisible(propertyName))
                {
                    BindPropertyInfo propertyInfo = PropertyInfoSupport.GetPropertyInfo(type, propertyName);
                    object target = propertyInfo != null ? propertyInfo.GetValue(source) : null;

                    ReportItemType reportItemType = reportItem.ReportItemType;

                    if (reportItemType == ReportItemType.Auto)
                    {
                        if (target == null)
                        {
                            continue;
                        }

                        if (ReportManager.GetRegisteredReport(target.GetType()) != null)
                        {
                            reportItemType = ReportItemType.SubReport;
                        }
                        else
                        {
                            reportItemType = ReportItemType.SubPropertyGrid;
                        }
                    }

                    switch (reportItemType)
                    {
                        case ReportItemType.Title:
                            ReportChapter reportChapter = new ReportChapter();
                            reportChapter.ReportItem = reportItem;
                            // A title entry is named after the value's text, or "Main" when the
                            // value is null.
                            if (propertyInfo.GetValue(source) != null)
                            {
                                reportChapter.Name = propertyInfo.GetValue(source).ToString();
                            }
                            else
                            {
                                reportChapter.Name = "Main";
                            }
                            AddToChapterTree(rootChapter, reportChapter, level + 1);
                            break;

                        case ReportItemType.Chapter1:
                            ReportChapter chapter1 = new ReportChapter();
                            chapter1.ReportItem = reportItem;
                            // Chapter entries take the property's label for the source, not its
                            // value.
                            chapter1.Name = propertyInfo.GetLabel(source);
                            AddToChapterTree(rootChapter, chapter1, level + 2);
                            break;

                        case ReportItemType.Chapter2:
                            ReportChapter chapter2 = new ReportChapter();
                            chapter2.ReportItem = reportItem;
                            chapter2.Name = propertyInfo.GetLabel(source);
                            AddToChapterTree(rootChapter, chapter2, level + 3);
                            break;

                        case ReportItemType.Chapter3:
                            ReportChapter chapter3 = new ReportChapter();
                            chapter3.ReportItem = reportItem;
                            chapter3.Name = propertyInfo.GetLabel(source);
                            AddToChapterTree(rootChapter, chapter3, level + 3);
                            break;

                        case ReportItemType.SubPropertyGrid:
                            ReportChapter spgChapter = new ReportChapter();
                            spgChapter.ReportItem = reportItem;
                            spgChapter.Name = propertyInfo.GetLabel(source);
                            AddToChapterTree(rootChapter, spgChapter, level + 3);
                            break;

                        case ReportItemType.Table:
                            ReportChapter tableChapter = new ReportChapter();
                            tableChapter.ReportItem = reportItem;
                            tableChapter.Name = propertyInfo.GetLabel(source);
                            AddToChapterTree(rootChapter, tableChapter, level + 3);
                            break;

                        // A nested report's entry goes at fixed depth 2. Its own items are then
                        // indexed from level 0 into the same root, so they attach under the last
                        // chapter at each depth.
                        case ReportItemType.SubReport:

                            Report recordReport = ReportManager.GetRegisteredReport(target.GetType());

                            ReportChapter subReport = new ReportChapter();
                            subReport.ReportItem = reportItem;
                            subReport.Name = propertyInfo.GetLabel(source);
                            AddToChapterTree(rootChapter, subReport, 2);

                            recordReport.CreateIndex(target, rootChapter, 0);

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only string properties count. For a list, the property is big if any element's value is
        /// longer than 32 characters; a null string is never big. Example: a 33-character value is
        /// big, one of 32 is not.
        /// </summary>
        private bool IsBigProperty(BindPropertyInfo propertyInfo, object target)
        {
            if (!propertyInfo.PropertyType.Equals(typeof(string)))
            {
                return false;
            }

            if (target is IList)
            {
                foreach (object o in (IList) target)
                {
                    if (IsBigProperty(propertyInfo, o))
                    {
                        return true;
                    }
                }

                return false;
            }

            if (propertyInfo.PropertyType.Equals(typeof(string)))
            {
                string stringValue = (string) propertyInfo.GetValue(target);

                return stringValue != null && stringValue.Length > 32;
            }

            return false;
        }

        /// <summary>
        /// The zero-height header band is able to grow; it is added to the section that owns the
        /// detail band, so it prints once before that section's rows.
        /// </summary>
        private ReportHeaderBand CreateHeaderBand(DetailBand detailBand)
        {
            // create a new header band that holds the header labels

            ReportHeaderBand reportHeaderBand = new ReportHeaderBand();
            reportHeaderBand.Height = 0;
            reportHeaderBand.CanGrow = true;
            reportHeaderBand.CanShrink = true;

            detailBand.Parent.Controls.Add(reportHeaderBand);
            return reportHeaderBand;
        }

        /// <summary>
        /// The element type comes from the list's runtime generic argument, so the list must be a
        /// generic type. A column is kept when, for at least one element, the property is visible
        /// (if the element implements IVisibleEnabled) and not null. An empty list yields no
        /// columns.
        /// </summary>
        private BindPropertyInfo[] GetTableProperties(IList list)
        {
            List<BindPropertyInfo> propertyInfos = new List<BindPropertyInfo>();
            Type type = list.GetType().GetGenericArguments()[0];
            BindPropertyInfo[] properties = PropertyInfoSupport.GetProperties(type).ToArray();

            foreach (BindPropertyInfo propertyInfo in properties)
            {
                if (propertyInfo.PropertyType.Equals(typeof(Color)) 
                    || Attribute.IsDefined(propertyInfo, typeof(BrowsableAttribute), true))
                {
                    continue;
                }

                bool isVisible = false;

                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] is IVisibleEnabled)
	                {
                        isVisible = ((IVisibleEnabled)list[i]).IsVisible(propertyInfo.Name) && propertyInfo.GetValue(list[i], null) != null;
                    }
                    else
	                {
                        isVisible = propertyInfo.GetValue(list[i], null) != null;
                    }

                    if (isVisible)
                    {
                        break;
                    }
                }

                if (isVisible)
                {
                    propertyInfos.Add(propertyInfo);
                }
            }

            return propertyInfos.ToArray();
        }

        /// <summary>
        /// Returns the item's named properties in their listed order, or every property of the
        /// item's Type when none are named.
        /// </summary>
        private BindPropertyInfo[] GetGridProperties(ReportItem reportItem)
        {
            BindPropertyInfo[] propertyInfos = new BindPropertyInfo[reportItem.Properties.Length];

            if (reportItem.Properties.Length > 0)
            {
                for (int i = 0; i < reportItem.Properties.Length; i++)
                {
                    propertyInfos[i] = PropertyInfoSupport.GetPropertyInfo(reportItem.Type, reportItem.Properties[i]);
                }
            }
            else
            {
                propertyInfos = PropertyInfoSupport.GetProperties(reportItem.Type).ToArray();
            }

            return propertyInfos;
        }

        /// <summary>
        /// Adds a zero-height DetailReportBand, which can grow, to the given report, with one
        /// DetailBand that keeps together and can shrink but not grow. Callers reach the section
        /// through the returned band's Parent. The section is bound to the property only when a
        /// name is given, and it is then recorded for unbinding.
        /// </summary>
        private DetailBand CreateDetailBandForProperty(XtraReportBase report, Type type, string property, int top,
                                                       List<Component> bindedComponents)
        {
            // create a new band in which the property is shown  

            DetailReportBand detailReport = new DetailReportBand();
            detailReport.Top = top;
            detailReport.Height = 0;
            detailReport.CanGrow = true;
            detailReport.CanShrink = true;
            detailReport.Padding = new PaddingInfo(0, 0, 0, 0);

            report.Bands.Add(detailReport);

            DetailBand detail = new DetailBand();
            detail.Height = 0;
            detail.CanGrow = false;
            detail.CanShrink = true;
            detail.KeepTogether = true;
            detail.Padding = new PaddingInfo(0, 0, 0, 0);

            detailReport.Controls.Add(detail);

            if (!string.IsNullOrEmpty(property))
            {
                BindSupport.Bind(report, detailReport, type, property, BindingType.Value);
                bindedComponents.Add(detailReport);
            }

            return detail;
        }

        /// <summary>
        /// Splits the content width into as many columns of at least 150 as fit. Example: 650 / 150
        /// = 4 columns, each 650 / 4 = 162 wide. Requires a content width of at least 150, because
        /// otherwise cellCount is 0 and the integer division throws.
        /// </summary>
        private int GetCellWidth(XtraReport report)
        {
            int reportWidth =
                Convert.ToInt32(report.PageWidth - report.Margins.Left - report.Margins.Right);

            int cellCount = reportWidth / 150;
            return reportWidth / cellCount;
        }

        /// <summary>
        /// Caption bindings use italic and value bindings regular 10pt Tahoma. The label reaches
        /// from left to the right content edge and grows with wrapped text. The text is first set
        /// to the property name.
        /// </summary>
        private XRLabel CreateLabel(Band band, int index, int top, int left, Type type, string property,
                                    BindingType bindingType, List<Component> bindedComponents)
        {
            XRLabel label = new XRLabel
            {
                Name = "Field" + index.ToString(),
                Text = property
            };

            if (bindingType == BindingType.LabelAndUnit || bindingType == BindingType.Label)
            {
                label.Font = new Font("Tahoma", 10, FontStyle.Italic);
            }
            else
            {
                label.Font = new Font("Tahoma", 10, FontStyle.Regular);
            }

            label.AutoWidth = false;
            label.TextAlignment = TextAlignment.MiddleLeft;
            label.Top = top;
            label.Left = left;
            label.Height = cellHeight;
            label.Width = Convert.ToInt32(band.RootReport.PageWidth - band.RootReport.Margins.Left -
                                          band.RootReport.Margins.Right - label.Left);
            label.WordWrap = true;
            label.CanGrow = true;
            label.CanShrink = false;

            // Binds against the band's parent container, the one that later receives the data
            // object through BindSupport.Assign.
            BindSupport.Bind(band.Parent, label, type, property, bindingType);
            bindedComponents.Add(label);

            band.Controls.Add(label);

            return label;
        }

        /// <summary>
        /// Not bound and not added to bindedComponents; its visibility is decided at print time.
        /// </summary>
        private XRLabel CreateNoDataLabel(Band band, int index, int top, int left)
        {
            XRLabel label = new XRLabel
            {
                Name = "Field" + index.ToString(),
                Text = "No data",
                Font = new Font("Tahoma", 10, FontStyle.Regular),
                AutoWidth = true,
                TextAlignment = TextAlignment.MiddleLeft,
                Top = top,
                Left = left,
                Width = Convert.ToInt32(band.RootReport.PageWidth - band.RootReport.Margins.Left -
                                        band.RootReport.Margins.Right - left),
                CanGrow = true,
                CanShrink = true,
                Visible = true,
                ForeColor = Color.Black,
                Tag = "NoData",
            };

            label.BeforePrint += label_BeforePrint;

            band.Controls.Add(label);

            return label;
        }

        /// <summary>
        /// label.Report is the section that holds the label. With a null or empty list as
        /// DataSource it shows the translated no-data text; otherwise it shrinks to zero size so it
        /// takes no space. The cast requires DataSource to be an IList when it is set.
        /// </summary>
        private void label_BeforePrint(object sender, CancelEventArgs e)
        {
            XRLabel label = (XRLabel)sender;
            if (label.Report.DataSource == null || ((IList)label.Report.DataSource).Count == 0)
            {
                label.AutoWidth = true;
                label.Height = cellHeight;
                label.Text = LocalizationManager.GetTranslatedText(typeof (Report), nameof(Properties.Resources.NoData));
            }
            else
            {
                label.AutoWidth = false;
                label.Text = "";
                label.Height = 0;
                label.Width = 0;
            }
        }

        /// <summary>
        /// Builds a bordered grid or table cell on top of CreateLabel, bound against the property's
        /// declaring type. Tag keeps the property info, and the height is fixed at 23.
        /// </summary>
        private XRLabel CreateCell(Band band, int index, int top, int left, int width, bool wrap, bool allBorders, BindPropertyInfo propertyInfo,
                                   BindingType bindingType, List<Component> bindedComponents)
        {
            // create cells in a flat report

            BindingType newBindingType = bindingType;

            if (bindingType == BindingType.Label)
            {
                // Captions of int and double properties are switched to include the unit.
                if (propertyInfo.PropertyType.Equals(typeof(double)) || propertyInfo.PropertyType.Equals(typeof(int)))
                {
                    newBindingType = BindingType.LabelAndUnit;
                }
            }
            XRLabel cell = CreateLabel(band, index, top, left, propertyInfo.DeclaringType, propertyInfo.Name,
                                       newBindingType, bindedComponents);

            cell.CanGrow = wrap;
            cell.AutoWidth = false;

            // Keeps the cell inside the page. Example: width 163 at left 500 of 650 gives Min(163,
            // 150) = 150.
            cell.Width = Math.Min(width,
                                  Convert.ToInt32(band.RootReport.PageWidth - band.RootReport.Margins.Left -
                                                  band.RootReport.Margins.Right - left));

            cell.Height = 23;
            cell.Tag = propertyInfo;

            cell.BorderDashStyle = BorderDashStyle.Solid;
            cell.BorderWidth = 1;
            cell.BorderColor = Color.LightGray;
            cell.WordWrap = wrap;
            cell.Padding = new PaddingInfo(2, 2, 0, 0);

            if (allBorders)
            {
                cell.Borders = BorderSide.All;
            }
            else
            {
                // Without full borders, a value cell leaves out its left edge and a caption cell
                // its right edge, so a pair shares a single dividing line.
                cell.Borders = bindingType == BindingType.Value ? BorderSide.Top | BorderSide.Right | BorderSide.Bottom : BorderSide.Left | BorderSide.Top | BorderSide.Bottom;
            }
            
            // Cells for a property named "Name" are bold, italic for the caption, with only a
            // black top border; this replaces the borders set above.
            if (propertyInfo.Name.Equals("Name"))
            {
                if(bindingType != BindingType.Value)
                {
                    cell.Font = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                }
                else
                {
                    cell.Font = new Font("Tahoma", 10, FontStyle.Bold);
                }

                cell.BorderColor = Color.Black;
                cell.Borders = BorderSide.Top;
            }

            return cell;
        }

        /// <summary>
        /// Heading label in bold Tahoma, 12pt for level 1 and 10pt otherwise, with cellHeight
        /// padding above and below. It is bound to bindTarget, so in nested sections it reads the
        /// label from the containing object rather than the section's data. Binding happens only
        /// when type has a public property of that name.
        /// </summary>
        private XRLabel CreateChapter(Band band, Component bindTarget, int index, int top, Type type, string property,
                                      int level, List<Component> bindedComponents)
        {
            XRLabel label = new XRLabel();
            label.Name = "Field" + index.ToString();
            label.Text = "Property" + property;

            int size = 10;

            switch (level)
            {
                case 1:
                    size = 12;
                    break;

                case 2:
                    size = 10;
                    break;

                default:
                    size = 10;
                    break;
            }

            label.Font = new Font("Tahoma", size, FontStyle.Bold);
            label.AutoWidth = true;
            label.TextAlignment = TextAlignment.MiddleLeft;
            label.Top = top;
            label.Left = 0;
            label.Height = cellHeight;
            label.Width = Convert.ToInt32(band.RootReport.PageWidth - band.RootReport.Margins.Left -
                                          band.RootReport.Margins.Right - label.Left);
            label.CanGrow = true;
            label.CanShrink = true;
            // Each heading created advances the shared counters, so numbers follow creation order
            // across all nested reports.
            label.Tag = GetPrefix(level);
            label.Padding = new PaddingInfo(0, 0, cellHeight, cellHeight);

            if (type.GetProperty(property) != null)
            {
                BindSupport.Bind(bindTarget, label, type, property, BindingType.Label);
                bindedComponents.Add(label);
            }

            band.Controls.Add(label);

            return label;
        }

        /// <summary>
        /// Puts two 200-wide labels in the band, one at x = 0 and one against the right content
        /// edge. In the page header they sit at the top; in the 40-high footer they sit at 40 - 22
        /// = 18. An About instance is then assigned to the band.
        /// </summary>
        private void CreateHeader(Band band, HeaderInfoType left, HeaderInfoType right)
        {
            bool isHeader = band is PageHeaderBand;

            // Create a header and footer

            XRLabel headerLeft = new XRLabel();
            headerLeft.Name = "HeaderLeft";
            headerLeft.Text = GetHeaderInfo(left);
            headerLeft.Font = new Font("Tahoma", 10, FontStyle.Regular);
            headerLeft.ForeColor = Color.DimGray;
            headerLeft.AutoWidth = false;
            headerLeft.TextAlignment = isHeader ? TextAlignment.TopLeft : TextAlignment.BottomLeft;
            headerLeft.Top = isHeader ? 0 : band.Height - cellHeight;
            headerLeft.Left = 0;
            headerLeft.Width = 200;
            headerLeft.CanGrow = true;
            headerLeft.CanShrink = true;

            band.Controls.Add(headerLeft);

            XRLabel headerRight = new XRLabel();
            headerRight.Name = "HeaderRight";
            headerRight.Text = GetHeaderInfo(right);
            headerRight.Font = new Font("Tahoma", 10, FontStyle.Regular);
            headerRight.ForeColor = Color.DimGray;
            headerRight.AutoWidth = false;
            headerRight.TextAlignment = isHeader ? TextAlignment.TopRight : TextAlignment.BottomRight;
            headerRight.Top = isHeader ? 0 : band.Height - cellHeight;
            headerRight.Width = 200;
            headerRight.Left = Convert.ToInt32(band.RootReport.PageWidth - band.RootReport.Margins.Left -
                band.RootReport.Margins.Right - headerRight.Width);
            headerRight.CanGrow = true;
            headerRight.CanShrink = true;

            band.Controls.Add(headerRight);

            BindSupport.Assign(band, new About());
        }

        /// <summary>
        /// Text is fixed when the report is built; Date is today's short date in the current
        /// culture.
        /// </summary>
        private string GetHeaderInfo(HeaderInfoType headerInfo)
        {
            switch (headerInfo)
            {
                case HeaderInfoType.Product:
                    return About.Product;

                case HeaderInfoType.Company:
                    return About.Company;

                case HeaderInfoType.Version:
                    return LocalizationManager.GetTranslatedText(this.GetType(), nameof(Properties.Resources.Version)) + " " + About.Version;

                case HeaderInfoType.Date:
                    return DateTime.Today.ToString("d");

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns hierarchical numbers. Calls with levels 1, 2, 2, 3, 1 give "1", "1.1", "1.2",
        /// "1.2.1", "2", and a level 3 with no level 2 since the last level 1 gives "1.0.1". Any
        /// other level returns an empty string and leaves the counters unchanged.
        /// </summary>
        private string GetPrefix(int level)
        {
            if (level == 1)
            {
                level1++;
                level2 = 0;
                level3 = 0;

                return level1.ToString();
            }

            if (level == 2)
            {
                level2++;
                level3 = 0;

                return level1.ToString() + "." + level2.ToString();
            }

            if (level == 3)
            {
                level3++;

                return level1.ToString() + "." + level2.ToString() + "." + level3.ToString();
            }

            return "";
        }
    }
}
