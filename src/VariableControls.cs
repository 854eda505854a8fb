/*
 * Supplies design-time support for properties shown in a property grid. UPTEnumConverter offers
 * localized enum values, which an attribute can narrow to an allowed subset after a provider
 * method refreshes it. DOVarEditor and ADMEntryEditor open a modal list dialog filled from their
 * Values and SelectedValue, and can paint an icon beside non-null values. NrEditor edits numbers
 * in one of two ways. For CuLink and ControlUnit it only offers to reset the number to a default.
 * For other elements it shows a chooser whose texts depend on the element type and property,
 * converting values to and from strings with the property's own converter.
 */
namespace UPTData
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Collections.Generic;
    using UpControlLib;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Reflection;
    using UPRes;


    public class UPTEnumConverter : UPLocalizedEnumConverter
    {
        /// <summary>
        /// Enum names are localized through the PropertyConverterStrings resource set, not through
        /// DOVarStrings.
        /// </summary>
        public UPTEnumConverter(Type type)
            : base(type, PropertyConverterStrings.ResourceManager) { }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The base list holds every enum value. It is returned unchanged unless the property
            // carries an allowed-values attribute.
            StandardValuesCollection collection = base.GetStandardValues(context);
            if (context != null) {
                foreach (Attribute element in context.PropertyDescriptor.Attributes) {
                    // Exact type equality is used, so a subclass of
                    // UpPropertyEnumAllowedValsAttribute does not trigger the restriction.
                    if (element.GetType().Equals(typeof(UpPropertyEnumAllowedValsAttribute))) {
                        // Before the allowed values are read, the instance's provider method is
                        // invoked with the property descriptor so it can refresh them. Any
                        // exception from that call is swallowed, and the attribute's current list
                        // is then used as is.
                        UpPropertyEnumValueProviderAttribute atts = (UpPropertyEnumValueProviderAttribute)context.PropertyDescriptor.Attributes[typeof(UpPropertyEnumValueProviderAttribute)];
                        if (atts != null) {
                            MethodInfo updAttsMethod = atts.GetPropertyAttributesProvider(context.Instance);
                            if (updAttsMethod != null) {
                                try {
                                    updAttsMethod.Invoke(context.Instance, new object[] { context.PropertyDescriptor });
                                }
                                catch (Exception) { }
                            }
                        }
                        // AllowedVals is cast to object[] and replaces the list. If several
                        // matching attributes exist, the last one wins.
                        collection = new StandardValuesCollection((object[])(element as UpPropertyEnumAllowedValsAttribute).AllowedVals);
                    }
                }
            }
            return collection;
        }
        /// <summary>
        /// Always true, so the grid shows a drop-down even where the base converter would not.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        { return true; }
    }

    public class DOVarEditor : UITypeEditor
    {
        private object _selVal;
        /// <summary>
        /// Callers fill Values and SelectedValue before editing. EditValue hands both to the list
        /// dialog as they are.
        /// </summary>
        private Dictionary<string, object> _values = new Dictionary<string, object>();


        public Dictionary<string, object> Values
        {
            get
            { return _values; }
            set
            { _values = value; }
        }
        public object SelectedValue
        {
            get
            { return _selVal; }
            set
            { _selVal = value; }
        }

      
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            
            // Returning None hides the edit button when there is no context or descriptor, or the
            // property is read-only.
            if ((context == null) || (context.PropertyDescriptor == null) || context.PropertyDescriptor.IsReadOnly) {
                return UITypeEditorEditStyle.None;
            }
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service != null) {
                using (FormPropertyListEditor editor = new FormPropertyListEditor(service, Values, SelectedValue, UpStuff.GetGlobalImageProvider())) {
                    // The dialog result is read right after construction, with no ShowDialog call
                    // in this method. If the result is anything but OK, the incoming value is
                    // returned unchanged.
                    if (editor.DialogResult==DialogResult.OK) {
                        value = editor.SelectedValue;
                    }
                }
            }
            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            IDOVarComp mod=context.Instance as IDOVarComp;
            // Painting is enabled only when the instance is an IDOVarComp whose DOVar is set and
            // reports IsVarWithoutBase. Otherwise the base decides.
            if ((mod != null) && (mod.DOVar!=null) && mod.DOVar.IsVarWithoutBase) {
                return true;
            }
            return base.GetPaintValueSupported(context);
        }


        public override void PaintValue(PaintValueEventArgs e)
        {
            // Draws the ABORT image into the small value box for any non-null value. Null values
            // leave the box empty.
            if (e.Value != null)  e.Graphics.DrawImage(UPRes.Images.ABORT, e.Bounds);
                             
        }

   
    }

    public class ADMEntryEditor : UITypeEditor
    {
        private object _selVal;
        /// <summary>
        /// Filled by the caller and passed unchanged to the list dialog in EditValue.
        /// </summary>
        private Dictionary<string, object> _values = new Dictionary<string, object>();


        public Dictionary<string, object> Values
        {
            get
            { return _values; }
            set
            { _values = value; }
        }
        public object SelectedValue
        {
            get
            { return _selVal; }
            set
            { _selVal = value; }
        }


        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {

            if ((context == null) || (context.PropertyDescriptor == null) || context.PropertyDescriptor.IsReadOnly) {
                return UITypeEditorEditStyle.None;
            }
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service != null) {
                using (FormPropertyListEditor editor = new FormPropertyListEditor(service, Values, SelectedValue, UpStuff.GetGlobalImageProvider())) {
                    // Same flow as DOVarEditor: on any result other than OK, the original value is
                    // kept.
                    if (editor.DialogResult == DialogResult.OK) {
                        value = editor.SelectedValue;
                    }
                }
            }
            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            IDOVarComp mod = context.Instance as IDOVarComp;
            return base.GetPaintValueSupported(context);
        }


        public override void PaintValue(PaintValueEventArgs e)
        {
            // Draws the WARNING image into the value box for any non-null value.
            if (e.Value != null) e.Graphics.DrawImage(UPRes.Images.WARNING, e.Bounds);

        }


    }

    public class NrEditor : UITypeEditor
    {
        /// <summary>
        /// Holds raw values. EditValue turns each one into a string with the property's converter
        /// before showing it.
        /// </summary>
        private List<Object> _values = new List<object>();
        private Object _selectedValue;

        public List<Object> Values
        {
            get
            { return _values; }
            set
            { _values = value; }
        }
        public Object SelectedValue
        {
            get
            { return _selectedValue; }
            set
            { _selectedValue = value; }
        }
        
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal regardless of context, including for read-only properties.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // comp is null when the instance is not a TopoElement.
            TopoElement comp = context.Instance as TopoElement;
            string pName = context.PropertyDescriptor.Name;

            if (service != null) {
                if ((comp is CuLink) || (comp is ControlUnit)) {
                    // The default is GetDefaultCompNr() for a CuLink and 1 for a ControlUnit.
                    // Example: a ControlUnit with CompNr 3 leads to the question, and Yes returns
                    // 1. With CompNr already 1, no question is asked and the value comes back
                    // unchanged.
                    ushort defVal = comp is CuLink ? (comp as CuLink).GetDefaultCompNr() : (ushort)1;
                    if (((comp as Component).CompNr != defVal) && (UpStuff.GetGlobalMessageHandler().QuestionHandler(StringsUPT.CompNrNotDefaultFormat(defVal)) == DialogResult.Yes)) {
                        return defVal;
                    }
                } else {

                    // The dialog works only on strings. Both the list and the current selection
                    // pass through the property's converter, so the converter must be able to turn
                    // every value into a string.
                    using (FormChoseValue editor = new FormChoseValue(Values.ConvertAll(x => { return context.PropertyDescriptor.Converter.ConvertTo(x, typeof(string)) as string; }), context.PropertyDescriptor.Converter.ConvertTo(SelectedValue, typeof(string)) as string)) {
                        // Checked in order, and the first match sets the texts. A Component
                        // property other than CompNr, CompNr2 or SmNr keeps the dialog's own
                        // texts.
                        if (comp is Bus) {
                            editor.Description = StringsUPT.ChoseBusNrDesc;
                            editor.Text = StringsUPT.ChoseBusNr;
                        } else if (comp is Slave) {
                            editor.Description = StringsUPT.ChoseSlaveAddressDesc;
                            editor.Text = StringsUPT.ChoseSlaveAddress;
                        }
                        else if (comp is Component) {
                            Component component = comp as Component;
                            // The property name is compared with names taken from expressions, so
                            // CompNr and HubModule.CompNr2 share the component-number texts.
                            if (pName.Equals(PropertyHandler.GetPropertyName(() => component.CompNr))||
                                pName.Equals(PropertyHandler.GetPropertyName(() => (component as HubModule).CompNr2))) {
                                editor.Description = StringsUPT.ChoseCompNrDesc;
                                editor.Text = StringsUPT.ChoseCompNr;
                            }
                            else if(pName.Equals(PropertyHandler.GetPropertyName(() => (component as SensorModule).SmNr))) {
                                editor.Description = StringsUPT.ChoseSmNrDesc;
                                editor.Text = StringsUPT.ChoseSmNr;
                            }


                        }
                        if (editor.ShowDialog() == DialogResult.OK) {
                            // The chosen string is converted back with the same converter. On
                            // cancel, the original value is returned.
                            value = context.PropertyDescriptor.Converter.ConvertFrom(editor.Value);
                        }
                    }
                }
            }
            return value;
        }
    }

}
