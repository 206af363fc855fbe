/*
 * Exports the map's raster and feature layers to files in a folder the user picks. ShowDialog
 * fills the dialog with every raster and feature layer, all pre-selected, and shows it modally.
 * Only when the dialog returns OK does ExportLayers read back the items still ticked. It saves the
 * rasters first and the feature layers second, into the dialog's DestinationDirectory. Each file
 * name is the layer's legend text with every character outside ASCII letters and digits turned
 * into an underscore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Symbology;

namespace Quarovan.Standard.Forms.Maps.Forms
{
    public class ExportLayersController 
    {
        private readonly IExportLayersDialog exportLayersDialog;
        private readonly IMapLayerCollection mapLayerCollection;

        public ExportLayersController(IMapLayerCollection mapLayerCollection, IExportLayersDialog exportLayersDialog)
        {
            this.mapLayerCollection = mapLayerCollection;
            this.exportLayersDialog = exportLayersDialog;

            // Makes the code-page encodings available through Encoding.GetEncoding for the whole
            // process; the registration is not tied to this instance.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        }

        public void ShowDialog()
        {
            // The items are assigned before the form is shown so that the bound grid already lists
            // them when it opens.
            exportLayersDialog.SelectableLayerItems = GetSelectLayerItemsOfRastersAndFeatures(mapLayerCollection);

            // A dialog that is not a Form is never shown and nothing is exported.
            var form = exportLayersDialog as Form;
            if (form != null)
            {
                form.Visible = false; // hide to prevent errors from various monitor setups   
                form.TopLevel = true;
                var result = form.ShowDialog(form.Parent);
                if (result == DialogResult.OK)
                {
                    ExportLayers();
                }
                // do not dispose, there might be other dialogs are using the dialog.
            }
        }

        protected internal virtual void SaveSelectedLayer(IMapRasterLayer layer)
        {
            // Rasters are written as .asc files, for example a layer named "Height map" becomes
            // "Height_map.asc" in the chosen folder.
            layer.DataSet.SaveAs(GetFullDestinationPath(layer.LegendText, ".asc"));
        }

        protected internal virtual void SaveSelectedLayer(IMapFeatureLayer layer)
        {
            // Feature sets are written as .shp files; the second argument of this SaveAs overload
            // lets an existing file of that name be overwritten.
            layer.DataSet.SaveAs(GetFullDestinationPath(layer.LegendText, ".shp"), true);
        }

        protected internal virtual string GetFullDestinationPath(string name, string extension)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("name");
            }

            if (string.IsNullOrWhiteSpace(extension))
            {
                throw new ArgumentException("extension");
            }

            string removedSpecialCharactersName = RemoveSpecialCharacters(name);
            // DestinationDirectory must be set by now; the dialog's OK handler refuses to close
            // while it is null. Names that differ only in special characters collide, since "a b"
            // and "a-b" both become "a_b".
            return Path.Combine(exportLayersDialog.DestinationDirectory.ToString(), removedSpecialCharactersName + extension);
        }

        protected internal virtual List<SelectableLayerItem> GetSelectLayerItemsOfRastersAndFeatures(IMapLayerCollection mapLayerCollection)
        {
            var list = new List<SelectableLayerItem>();
            foreach (var layer in mapLayerCollection)
            {
                if (layer is IMapFeatureLayer || layer is IMapRasterLayer)
                {
                    // Every layer starts ticked, so pressing OK straight away exports all of them;
                    // other kinds of layer are left out of the list.
                    list.Add(new SelectableLayerItem{Selected = true, Layer = layer});
                }
            }
            return list;
        }

        protected void ExportLayers()
        {
            var selectedRasterlayers = GetSelectedRasterLayers();
            foreach (var selectedRasterLayer in selectedRasterlayers)
            {
                SaveSelectedLayer(selectedRasterLayer);
            }

            var selectedFeaturelayers = GetSelectedFeatureLayers();
            foreach (var selectedFeatureLayer in selectedFeaturelayers)
            {
                SaveSelectedLayer(selectedFeatureLayer);
            }
        }

        private IEnumerable<IMapRasterLayer> GetSelectedRasterLayers()
        {
            return GetSelectedLayersOfType<IMapRasterLayer>();
        }

        private IEnumerable<IMapFeatureLayer> GetSelectedFeatureLayers()
        {
            return GetSelectedLayersOfType<IMapFeatureLayer>();
        }

        private IEnumerable<T> GetSelectedLayersOfType<T>()
        {
            // The filter keeps only ticked items, then keeps the layers of type T. ToList takes a
            // snapshot, so the export loops iterate a fixed list.
            return exportLayersDialog.SelectableLayerItems.Where(i => i.Selected).Select(i => i.Layer).OfType<T>().ToList();
        }

        private static string RemoveSpecialCharacters(string name)
        {
            return Regex.Replace(name, "[^0-9a-zA-Z]", "_");
        }
    }
}
