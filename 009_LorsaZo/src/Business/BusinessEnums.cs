/*
 * Status, role and kind enumerations of the business objects. None sets explicit values, so each
 * member's number is its position from zero (usActive is 0, usDeleted is 2), and inserting or
 * reordering members changes those numbers.
 */
namespace LorsaZo.Business
{
	/// <summary>Kind of a stored calculation.</summary>
	public enum CalculationType { ctMember, ctMeasure, ctSet }

	/// <summary>
	/// usActive is 0, so an uninitialised UserStatus field reads as active.
	/// </summary>
	public enum UserStatus { usActive, usLocked, usDeleted }

	public enum UserRole { urAdmin, urReportUser }

	public enum CubeType { ctCube, ctPerspective }

	public enum CubeStatus { csActive, csNonActive, csDeleted }

	public enum CubeSecurityModel { csmRolesModel, csmEffectiveUserModel }

	public enum FolderStatus { fsActive, fsNonActive }

	public enum ReportType { rtReport, rtUrl, rtFileReference }

	public enum ReportStatus { rsActive, rsNonActive }

	public enum ReportUrlStatus { rusActive, rusNonActive }

	public enum ReportVersionStatus { rvsActive, rvsNonActive, rvsUnderConstruction }

	public enum ReportFileReferenceStatus { rfrsActive, rfrsNonActive }

	/// <summary>File format a schedule sends.</summary>
	public enum ScheduleFormatType { sftNRP, sftXLSX }

	/// <summary>File a schedule broadcasts.</summary>
	public enum ScheduleBroadcastType { sbtNrp, sbtXlsx, sbtCub }
}
