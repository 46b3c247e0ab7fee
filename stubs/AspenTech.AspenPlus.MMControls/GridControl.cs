// Stand-in for the host's grid control: it shows the visible rows of its DataTable in a DataGrid and
// asks its CellValueQueried handlers for the text of each cell.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using AspenTech.Engineering.GridControls.EventArgs;

namespace AspenTech.Engineering.GridControls
{
    public enum CellUIType
    {
        TextBox
    }

    public enum RowGroupingState
    {
        None,
        Expanded
    }

    public class DataColumn
    {
        public DataColumn(string header)
        {
            Header = header;
        }

        public string Header { get; }

        public double? Width { get; set; }

        public double MinWidth { get; set; }

        public bool IsReadOnly { get; set; }
    }

    public class DataCell
    {
        public DataCell(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    /// <summary>A row whose cells the grid queries; its grouping rows are the rows that follow it.</summary>
    public class DataRow : INotifyPropertyChanged
    {
        private Visibility _visibility = Visibility.Visible;

        public DataRow(IEnumerable<DataColumn> columns)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object Tag { get; set; }

        public int GroupingRowsCount { get; set; }

        public RowGroupingState GroupingState { get; set; }

        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Visibility)));
            }
        }

        public static DataCell CreateDataCell(object value, bool isReadOnly, object format, CellUIType uiType) => new DataCell(value);
    }

    public class DataTable
    {
        public DataTable(List<DataColumn> columns)
        {
            Columns = columns;
        }

        public List<DataColumn> Columns { get; }

        public List<DataRow> Rows { get; } = new List<DataRow>();
    }

    public class GridControl : UserControl
    {
        private readonly DataGrid _grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true, CanUserAddRows = false };
        private DataTable _dataSource;

        public GridControl()
        {
            var rowStyle = new Style(typeof(DataGridRow));
            rowStyle.Setters.Add(new Setter(VisibilityProperty, new Binding("Row.Visibility")));
            _grid.RowStyle = rowStyle;
            _grid.SelectionChanged += (sender, e) => SelectionChanged?.Invoke(this, e);
            Content = _grid;
        }

        public event RoutedEventHandler SelectionChanged;

        public event System.EventHandler<CellValueQueriedEventArgs> CellValueQueried;

        public DataTable DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                RefreshData();
            }
        }

        public object DataGridControlInstance => _grid;

        public IList<DataGridCellInfo> SelectedCells => _grid.SelectedCells;

        public IEnumerable<DataRow> SelectedRows => _grid.SelectedItems.Cast<RowView>().Select(view => view.Row).ToList();

        /// <summary>Keeps the columns up to and including column in view while the grid scrolls.</summary>
        public void FreezeColumn(DataColumn column)
        {
            _grid.FrozenColumnCount = _dataSource.Columns.IndexOf(column) + 1;
        }

        /// <summary>Rebuilds the columns and rows from DataSource.</summary>
        public void RefreshData()
        {
            _grid.Columns.Clear();
            if (_dataSource == null)
            {
                _grid.ItemsSource = null;
                return;
            }
            for (int i = 0; i < _dataSource.Columns.Count; i++)
            {
                DataColumn column = _dataSource.Columns[i];
                _grid.Columns.Add(new DataGridTextColumn
                {
                    Header = column.Header,
                    Binding = new Binding("[" + i + "]"),
                    Width = column.Width.HasValue ? new DataGridLength(column.Width.Value) : DataGridLength.Auto,
                    MinWidth = column.MinWidth
                });
            }
            _grid.ItemsSource = _dataSource.Rows.Select(row => new RowView(this, row)).ToList();
        }

        private string QueryCell(DataRow row, int column)
        {
            var e = new CellValueQueriedEventArgs(row, _dataSource.Columns[column]);
            CellValueQueried?.Invoke(this, e);
            return e.Data?.Value?.ToString();
        }

        /// <summary>A row as the DataGrid shows it; each cell's text is queried when it is shown.</summary>
        public class RowView
        {
            private readonly GridControl _owner;

            internal RowView(GridControl owner, DataRow row)
            {
                _owner = owner;
                Row = row;
            }

            public DataRow Row { get; }

            public string this[int column] => _owner.QueryCell(Row, column);
        }
    }
}

namespace AspenTech.Engineering.GridControls.EventArgs
{
    public class CellValueQueriedEventArgs : System.EventArgs
    {
        public CellValueQueriedEventArgs(DataRow row, DataColumn column)
        {
            Row = row;
            Column = column;
        }

        public DataRow Row { get; }

        public DataColumn Column { get; }

        public DataCell Data { get; set; }
    }
}
