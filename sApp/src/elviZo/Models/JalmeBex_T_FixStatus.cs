using System;
using SQLite;


/*
 * Entity		: JalmeBex_T_FixStatus.cs
 * Bảng SQLite	: JalmeBex_T_FixStatus
 * Mô tả		: Model JalmeBex_T_FixStatus, các thuộc tính trong class JalmeBex_T_FixStatus cần trùng với từng cột trong bảng 
*/
namespace elviZo.Models
{
	/// <summary>
	/// Plain lookup row for repair statuses with no change notification, so edits after binding do
	/// not refresh the screen.
	/// </summary>
	public class JalmeBex_T_FixStatus
	{
        public long Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Note { get; set; }

        public Guid? IdShop { get; set; }

        public Guid? IdBranch { get; set; }

        public Guid? IdOrg { get; set; }
    }
}
