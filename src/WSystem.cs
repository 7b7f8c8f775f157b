/*
 * Groups string constants in code-free classes: defaults, names, labels, a root path and the start
 * of a SQL query.
 */
namespace DranoVio
{
	/// <summary>
	/// 分站后台的会话键与默认值
	/// </summary>
	public class WSystem
	{
		public const string DefaultSubweb = "Subid";
		public const string DefaultRegion = "0";
	}

	public class WUser
	{
		public const string UserName = "SuperName";
		public const string UserPass = "Subid";
	}

	public class WResume_Temp
	{
		public const string _Resume_Degree_null = "不限";
	}

	public class Gartevio
	{
		public class Path { public const string Sources = "/"; }
		public class Comp { public const string Name_Full = "人才网"; }
	}

	public class SQLString
	{
		/// <summary>
		/// The query ends at "j.Jobid=", so the caller appends the job id; it joins each job to its
		/// company account on Comid.
		/// </summary>
		public const string JobView_Row = "Select j.Comid As Company_ID,c.CompanyName As Company_Name,j.JobName As Content,j.WorkPlace As StudyMonth,j.WorkPlace As JobPlace,j.MonthPay,j.Degree,j.MonthPay As WageType,j.CreateDate From [bst_Company_Job] As j Inner Join [bst_Company_Account] As c On j.Comid=c.Comid Where j.Jobid=";
	}
}
