/*
 * Holds one fill-docked control per registered type, stacked on top of one another, and brings the
 * matching control to the front when the data event publisher raises an open request.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard.Forms.DExpress
{
    public class DynamicResourcesControl : UserControl
    {
        public DynamicResourcesControl()
        {
            InitializeComponent();
            DataEventPublisher.OnOpenRequest += DataEventPublisher_OnOpenRequest;
        }

        public bool IsUsed { get; private set; }

        public void RegisterResource(Type type, Control resource/*TimeLine, etc*/, string caption)
        {
            // Registering the same type again replaces its lookup entry; IsUsed turns true on the
            // first registration.
            tables[type] = resource;

            resource.Dock = DockStyle.Fill;
            Controls.Add(resource);
            IsUsed = true;
        }

        /// <summary>
        /// Matching is by exact type, and an unregistered type yields null.
        /// </summary>
        public Control GetResource(Type type)
        {
            if (tables.ContainsKey(type))
            {
                return tables[type];
            }
            return null;
        }

        private void DataEventPublisher_OnOpenRequest(object sender, PublishEventArgs e)
        {
            Control resource = null;

            // A sender that is a Type is looked up as that type first; otherwise, or when nothing
            // is registered for it, the sender's runtime type is used instead.
            if (sender is Type)
            {
                resource = GetResource((Type)sender);
            }

            if (resource == null)
            {
                resource = GetResource(sender.GetType());
            }

            // When nothing matches, the request is ignored.
            if (resource != null)
            {
                resource.BringToFront();
            }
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
            this.SuspendLayout();
            // 
            // DynamicResourcesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DynamicResourcesControl";
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private readonly Dictionary<Type, Control> tables = new Dictionary<Type, Control>();
    }
}
