// Stand-in for the curve selector control: it lists curves with check boxes, with one more box that
// checks or clears them all, and returns the checked ones.
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WpfPLControls
{
    public class CurvesSelectorControl : UserControl
    {
        private readonly GroupBox _groupBox = new GroupBox();
        private readonly CheckBox _checkAll = new CheckBox { Content = "All" };

        public CurvesSelectorControl()
        {
            var checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetBinding(ContentControl.ContentProperty, new Binding(nameof(Curve.Name)));
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(Curve.IsChecked)));
            var curveList = new ItemsControl { ItemsSource = Curves, ItemTemplate = new DataTemplate { VisualTree = checkBox } };
            _checkAll.Click += (sender, e) => IsCheckAll = _checkAll.IsChecked == true;
            var panel = new DockPanel();
            DockPanel.SetDock(_checkAll, Dock.Top);
            panel.Children.Add(_checkAll);
            panel.Children.Add(new ScrollViewer { Content = curveList });
            _groupBox.Content = panel;
            Content = _groupBox;
        }

        public object Header
        {
            get { return _groupBox.Header; }
            set { _groupBox.Header = value; }
        }

        /// <summary>The kind of variable the curves are, such as "Compound".</summary>
        public string VariableType { get; set; }

        public ObservableCollection<Curve> Curves { get; } = new ObservableCollection<Curve>();

        /// <summary>Setting it checks every curve when true and clears every curve when false.</summary>
        public bool IsCheckAll
        {
            get { return _checkAll.IsChecked == true; }
            set
            {
                _checkAll.IsChecked = value;
                foreach (Curve curve in Curves)
                {
                    curve.IsChecked = value;
                }
            }
        }

        public void SetCurves(string[] names)
        {
            Curves.Clear();
            foreach (string name in names)
            {
                Curves.Add(new Curve { Name = name });
            }
        }

        public string[] GetSelectedCurves() => Curves.Where(curve => curve.IsChecked).Select(curve => curve.Name).ToArray();

        /// <summary>Checks the named curves and clears the others.</summary>
        public void SetSelectedCurves(string[] names)
        {
            foreach (Curve curve in Curves)
            {
                curve.IsChecked = names.Contains(curve.Name);
            }
        }

        public class Curve : INotifyPropertyChanged
        {
            private bool _isChecked;

            public event PropertyChangedEventHandler PropertyChanged;

            public string Name { get; set; }

            public bool IsChecked
            {
                get { return _isChecked; }
                set
                {
                    _isChecked = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
                }
            }
        }
    }
}
