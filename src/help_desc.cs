using UnityEngine;

/// <summary>
/// The tutorial's helps, in the order that GameControl.CulHelp walks them.
/// </summary>
public class help_desc
{
	// FIRST_HELP starts at 1, so MACHINE is 9 and SUPER_MACHINE 10; Common.iHelpFin has a slot
	// for every index 0..10.
	public enum HelpType
	{
		FIRST_HELP = 1,
		THIRD_FIRE,
		FIRTEEN_FIRE,
		NINE_FIRE,
		SUPER_GUN,
		BA_WANG_LONG_FIRE,
		COURT,
		SELL_DRAGON,
		MACHINE,
		SUPER_MACHINE,
	};
}
