/*
 * Holds a named quantity with optional in and out amounts; only IsExploded and
 * LegendBackgroundColor notify, and they do so on every assignment.
 */
using Xamarin.Forms;

namespace elviZo.Models
{
	public class JalmeBex_T_InStock : BindableBase
	{
		public JalmeBex_T_InStock()
		{
			Name = "";
			UnitName = "";
			Quantity = 0;
		}
		/// <summary>
		/// Unlike the parameterless constructor, this one leaves UnitName null rather than empty.
		/// </summary>
		public JalmeBex_T_InStock(string name, double value)
		{
			Name = name;
			Quantity = value;
		}

		public string Code { get; set; }
		
		public string Name { get; set; }

		public string UnitName { get; set; }

		public double? QuantityIn { get; set; }

		public double? QuantityOut { get; set; }

		public double? Quantity { get; set; }

		private bool _isexploded;

		public bool IsExploded
		{
			get { return _isexploded; }
			set
			{
				_isexploded = value;
				OnPropertyChanged("IsExploded");
			}
		}

		private Color _legendBackgroundColor;

		public Color LegendBackgroundColor
		{
			get { return _legendBackgroundColor; }
			set
			{
				_legendBackgroundColor = value;
				OnPropertyChanged("LegendBackgroundColor");
			}
		}
	}
}
