/*
 * Extends the window workspace so that, after the base class has applied its own window settings,
 * the extended WindowSmartPartInfo can also set the form's icon, its top-most state and any
 * writable form property named in its Keys dictionary.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using CabWindowSmartPartInfo = Microsoft.Practices.CompositeUI.WinForms.WindowSmartPartInfo;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Library.UI
{
    /// <summary>
    /// Window workspace that honours the extended WindowSmartPartInfo: icon, on top, and the
    /// window properties named in its Keys.
    /// </summary>
    public class WindowWorkspace : Microsoft.Practices.CompositeUI.WinForms.WindowWorkspace
    {
        public WindowWorkspace(IWin32Window owner)
            : base(owner)
        {
        }

        protected override void ApplyWindowProperties(Form form, CabWindowSmartPartInfo info)
        {
            base.ApplyWindowProperties(form, info);
            // Only the extended info carries these settings; any other info leaves the form as the
            // base method set it.
            WindowSmartPartInfo extended = info as WindowSmartPartInfo;
            if (extended == null)
                return;
            form.ShowIcon = extended.IconShown;
            form.TopMost = extended.OnTop;
            foreach (KeyValuePair<string, object> key in extended.Keys)
            {
                // The name is looked up among the public properties of the form's runtime type; a
                // name with no such writable property is skipped rather than raising an error.
                PropertyInfo property = form.GetType().GetProperty(key.Key);
                if (property == null || !property.CanWrite)
                    continue;
                object value = key.Value;
                // A value of another type, such as the string "CenterParent", is parsed from its
                // text into the property's enum; a value already of that enum type is set as it
                // is.
                if (property.PropertyType.IsEnum && value != null && value.GetType() != property.PropertyType)
                    value = Enum.Parse(property.PropertyType, value.ToString());
                property.SetValue(form, value, null);
            }
        }
    }
}
