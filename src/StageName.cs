/*
 * Groups stage name strings as compile-time constants.
 */
using UnityEngine;

public class StageName {

	public const string CNY2015 = "CNY2015";
	public const string STAGE_1 = "STAGE_1";
	public const string STAGE_2 = "STAGE_2";
	public const string STAGE_3 = "STAGE_3";
}
