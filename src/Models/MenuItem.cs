/*
 * Bindable menu entry for WPF views. Each property keeps its value in a private field and assigns
 * it through Prism's SetProperty, which raises PropertyChanged only when the new value differs
 * from the old one. Bound controls therefore refresh only on real changes. The class implements
 * IMenuItem, whose members it mirrors one for one, and MenuCommand takes a MenuItem as its command
 * parameter type.
 */
using System.Windows;

using Prism.Commands;
using Prism.Mvvm;

namespace SystemVitals.Models
{
    /// <summary>
    /// Holds no logic beyond storage and change notification. Callers set every value, and any
    /// value left unset stays at its default: null for strings, brushes, the style and the command,
    /// false for the bools, and 0 for the doubles.
    /// </summary>
    public class MenuItem : BindableBase, IMenuItem
    {
        private string _menuAutomationId;
        private string _menuName;
        private string _menuData;
        private string _menuData2;
        private DelegateCommand<MenuItem> _menuCommand;
        private Style _menuStyle;
        private bool _menuEnabled;
        private bool _menuChecked;
        private string _menuDescription;
        private double _menuTextTransparency;
        private double _menuBGTransparency;
        private System.Windows.Media.Brush _menuColor;
        private System.Windows.Media.Brush _menuColorEx;
        private string _menuImageSource;

        public virtual string MenuAutomationId
        {
            get { return _menuAutomationId; }
            // The name passed to SetProperty is a literal and must match the property name
            // exactly, or bindings to this property are not told of changes; the same holds for
            // every setter below.
            set { SetProperty(ref _menuAutomationId, value, "MenuAutomationId"); }
        }

        public virtual string MenuName
        {
            get { return _menuName; }
            set { SetProperty(ref _menuName, value, "MenuName"); }
        }

        public virtual string MenuData
        {
            get { return _menuData; }
            set { SetProperty(ref _menuData, value, "MenuData"); }
        }

        public virtual string MenuData2
        {
            get { return _menuData2; }
            set { SetProperty(ref _menuData2, value, "MenuData2"); }
        }

        public virtual DelegateCommand<MenuItem> MenuCommand
        {
            get { return _menuCommand; }
            set { SetProperty(ref _menuCommand, value, "MenuCommand"); }
        }

        public virtual Style MenuStyle
        {
            get { return _menuStyle; }
            set { SetProperty(ref _menuStyle, value, "MenuStyle"); }
        }

        public virtual bool MenuEnabled
        {
            get { return _menuEnabled; }
            set { SetProperty(ref _menuEnabled, value, "MenuEnabled"); }
        }

        public virtual bool MenuChecked
        {
            get { return _menuChecked; }
            set { SetProperty(ref _menuChecked, value, "MenuChecked"); }
        }

        public virtual string MenuDescription
        {
            get { return _menuDescription; }
            set { SetProperty(ref _menuDescription, value, "MenuDescription"); }
        }

        public virtual double MenuTextTransparency
        {
            get { return _menuTextTransparency; }
            set { SetProperty(ref _menuTextTransparency, value, "MenuTextTransparency"); }
        }

        public virtual double MenuBGTransparency
        {
            get { return _menuBGTransparency; }
            set { SetProperty(ref _menuBGTransparency, value, "MenuBGTransparency"); }
        }

        /// <summary>
        /// Unlike the other properties, MenuColor and MenuColorEx are not virtual, so a subclass
        /// cannot override them.
        /// </summary>
        public System.Windows.Media.Brush MenuColor
        {
            get { return _menuColor; }
            set { SetProperty(ref _menuColor, value, "MenuColor"); }
        }

        public System.Windows.Media.Brush MenuColorEx
        {
            get { return _menuColorEx; }
            set { SetProperty(ref _menuColorEx, value, "MenuColorEx"); }
        }

        public virtual string MenuImageSource
        {
            get { return _menuImageSource; }
            set { SetProperty(ref _menuImageSource, value, "MenuImageSource"); }
        }
    }
}
