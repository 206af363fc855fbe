/*
 * Registers a Visual Studio package that puts workflow activity types into the toolbox. When the
 * toolbox is initialized or upgraded, one handler sorts a fixed list of activity types by name. It
 * then adds each type that carries a tab name attribute: it creates the tab, builds an OLE data
 * object in the CF_WORKFLOW_4 format, and attaches a caption and bitmap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Workflow.Activities;

namespace DevExpress.Workflow.ToolBoxPackage {
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [Guid(GuidList.guidXafWorkflowToolboxPkgString)]
    [InstalledProductRegistration("#110", "#112", "1.0", IconResourceID = 400)]    
    [ProvideToolboxItems(1)]
    [ProvideToolboxFormat("CF_WORKFLOW_4")]
    public class XafWorkflowToolBoxPackage : Package 
    {
        /// <summary>
        /// Generic entries are open types such as CreateObject&lt;&gt;, whose Name ends in `1; the
        /// caption code later turns that suffix into &lt;T&gt;.
        /// </summary>
        Type[] xafWorkflowActivityTypes = new Type[]{
            typeof(CommitChanges),
            typeof(CreateObject<>),
            typeof(CreateObjectSpace),
            typeof(DeleteObject<>),
            typeof(FindObjectByCriteria<>),
            typeof(GetObjectByKey<>),
            typeof(GetObjectKey),
            typeof(GetObjectsByCriteria<>),
            typeof(NoPersistScope),
            typeof(ObjectSpaceTransactionScope),
            typeof(Rollback),
            typeof(TransactionalGetObjectSpace),
        };

        public XafWorkflowToolBoxPackage() {
            // Both events run the same handler, so items are added on first toolbox setup and
            // again after an upgrade.
            this.ToolboxInitialized += AddActivityToToolbox;
            this.ToolboxUpgraded += AddActivityToToolbox;
        }
        void AddActivityToToolbox(object sender, EventArgs e) {
            IVsToolbox service = (IVsToolbox)this.GetService(typeof(SVsToolbox));
            if (service != null) {
                // Sorting this copy leaves the field's own order unchanged.
                List<Type> activityTypes = new List<Type>(xafWorkflowActivityTypes);
                // Orders by simple Name, e.g. CommitChanges before CreateObject`1, which decides
                // the order items are added.
                activityTypes.Sort(new TypeComparer());
                foreach (Type type in activityTypes)
                    AddActivityToToolboxCore(type, service);
            }
        }

        private class TypeComparer : IComparer<Type> 
        {
            public int Compare(Type x, Type y) {
                // Only names are compared, so types with the same simple name in different
                // namespaces compare equal.
                return Comparer.Default.Compare(x.Name, y.Name);
            }
        }

        string GetTabName(Type itemType) {
            object[] attrs = itemType.GetCustomAttributes(typeof(ToolboxTabNameAttribute), false);
            if (attrs != null && attrs.Length > 0)
                return ((ToolboxTabNameAttribute)attrs[0]).TabName;
            // Null tells the caller to skip the type.
            return null;
        }

        IntPtr GetItemBitmap(Type itemType) {
            IntPtr result = IntPtr.Zero;
            object[] attrs = itemType.GetCustomAttributes(typeof(ToolboxBitmapAttribute), false);
            if (attrs != null && attrs.Length > 0) {
                Image image = ((ToolboxBitmapAttribute)attrs[0]).GetImage(itemType);
                // Copies the attribute's image into a new Bitmap and returns its GDI handle;
                // without the attribute the result stays IntPtr.Zero.
                return new Bitmap(image).GetHbitmap();
            }
            return result;
        }

        void AddActivityToToolboxCore(Type itemType, IVsToolbox service) {
            string tabName = GetTabName(itemType);
            // Types without a tab name are left out of the toolbox.
            if (!string.IsNullOrEmpty(tabName)) {
                service.AddTab(tabName);
                // Carries the assembly name, the CF_WORKFLOW_4 format the package registers, and
                // the type's assembly-qualified name under WorkflowItemTypeNameFormat.
                OleDataObject dataObject = new OleDataObject();
                AssemblyName assemblyName = itemType.Assembly.GetName();
                Guard.ArgumentNotNull(assemblyName, "AssemblyName");
                ((DataObject)dataObject).SetData("AssemblyName", assemblyName);
                ((DataObject)dataObject).SetData("CF_WORKFLOW_4", "MapperActivity");
                string assemblyQualifiedName = itemType.AssemblyQualifiedName;
                Guard.ArgumentIsNotNullOrEmpty(assemblyQualifiedName, "AssemblyQualifiedName");
                ((DataObject)dataObject).SetData("WorkflowItemTypeNameFormat", assemblyQualifiedName);
                TBXITEMINFO[] array = new TBXITEMINFO[1];
                // GetObjectByKey`1 becomes GetObjectByKey<T>; only the `1 suffix is rewritten.
                array[0].bstrText = itemType.Name.Replace("`1", "<T>");
                array[0].hBmp = GetItemBitmap(itemType);
                service.AddItem(dataObject, array, tabName);
            }
        }
    }
}
