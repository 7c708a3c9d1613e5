using System.Collections.Generic;

/// <summary>
/// Holds the cross-promotion popup's message for each condition.
/// </summary>
public class PopUpButtonSript {

	public enum BtnCondition {
		CompleteImp,
		SuccessImp
	}

	/// <summary>
	/// The message the popup shows for each condition.
	/// </summary>
	public static Dictionary<BtnCondition, string> Messages = new Dictionary<BtnCondition, string> ();

	public static void UpdateItem(BtnCondition condition, string message)
	{
		Messages [condition] = message;
	}
}
