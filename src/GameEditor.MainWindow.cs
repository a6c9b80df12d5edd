using UnityEngine;

/// <summary>
/// The level editor's main window and the windows it opens. The main window shows while
/// blockScreen is on: it loads the level (LoadLevel), builds and resizes the grid, sets the moves
/// or time and saves the level (SaveThisLevel), and opens the other windows in its place; their
/// Menu (or Back) buttons bring it back. Each window shows while its flag is on.
/// </summary>
public partial class GameEditor : MonoBehaviour
{
	void OnGUI()
	{
		ShowWindow(blockScreen, 0, MainWindow, "Level Editor");
		ShowWindow(objectiveScreen, 1, ObjectiveWindow, "Objectives");
		ShowWindow(princessScreen, 2, princessWindow, "Bird");
		ShowWindow(ringggScreen, 3, ringggWindow, "Ring");
		ShowWindow(coneScreen, 4, coneWindow, "Cone");
		ShowWindow(bearsScreen, 5, bearsWindow, "Bears");
		ShowWindow(attackScreen, 6, BossSelectWindow, "Boss Attacks");
		ShowWindow(boss1Screen, 7, Boss1Window, "Boss 1");
		ShowWindow(boss2Screen, 8, Boss2Window, "Boss 2");
		ShowWindow(boss3Screen, 9, Boss3Window, "Boss 3");
		ShowWindow(stickScreen, 10, StickWindow, "Sticks");
		ShowWindow(bugScreen, 11, BugWindow, "Bugs");
		ShowWindow(diamondScreen, 12, diamondWindow, "Diamonds");
		ShowWindow(personScreen, 13, personWindow, "Path Of Levels");
		ShowWindow(Goalpathwindow, 14, GoalpathWindow, "Goal Path");
	}

	void ShowWindow(bool shown, int id, GUI.WindowFunction window, string title)
	{
		if (shown) {
			GUI.Window(id, new Rect(10, 10, 500, 330), window, title);
		}
	}

	void MainWindow(int windowID)
	{
		MainButton(5, 20, "Load", LoadLevel);
		MainButton(125, 20, "Save", SaveThisLevel);

		// A new grid of the typed size replaces the board, as LoadLevel replaces it.
		GUI.Label(new Rect(5, 50, 40, 20), "Rows");
		NoOfRows = GUI.TextField(new Rect(45, 50, 25, 20), NoOfRows, 2);
		GUI.Label(new Rect(80, 50, 60, 20), "Columns");
		NoOfColumns = GUI.TextField(new Rect(140, 50, 25, 20), NoOfColumns, 2);
		MainButton(175, 50, "Generate", () => { ClearGrid(); GenerateGrid(); });

		MainButton(5, 80, "Add Row", AddRow);
		MainButton(125, 80, "Remove Row", RemoveRow);
		MainButton(245, 80, "Add Column", AddColumn);
		MainButton(365, 80, "Remove Column", RemoveColumn);
		MainButton(5, 105, "Space Add Row", SpaceAddRow);
		MainButton(125, 105, "Space Remove Row", SpaceRemoveRow);
		MainButton(245, 105, "Space Add Column", SpaceAddColumn);
		MainButton(365, 105, "Space Remove Column", SpaceRemoveColumn);

		// Moves and Time work as one radio group; the field holds the budget of the one checked.
		if (moves = GUI.Toggle(new Rect(5, 140, 70, 20), moves, "Moves")) {
			time = false;
		}
		if (time = GUI.Toggle(new Rect(80, 140, 70, 20), time, "Time")) {
			moves = false;
		}
		moveORtime = GUI.TextField(new Rect(155, 140, 40, 20), moveORtime, 4);

		// The bird and boss attack windows open from the objective window, each boss's window from
		// the boss attack window.
		objectiveScreen |= OpensWindow(5, 175, "Objectives");
		ringggScreen |= OpensWindow(125, 175, "Ring");
		coneScreen |= OpensWindow(245, 175, "Cone");
		bearsScreen |= OpensWindow(365, 175, "Bears");
		stickScreen |= OpensWindow(5, 200, "Sticks");
		bugScreen |= OpensWindow(125, 200, "Bugs");
		diamondScreen |= OpensWindow(245, 200, "Diamonds");
		Goalpathwindow |= OpensWindow(365, 200, "Goal Path");
		personScreen |= OpensWindow(5, 225, "Path Of Levels");
	}

	void MainButton(float x, float y, string label, System.Action action)
	{
		if (GUI.Button(new Rect(x, y, 115, 20), label)) {
			action();
		}
	}

	// A button of the main window that opens another window in its place.
	bool OpensWindow(float x, float y, string label)
	{
		bool pressed = GUI.Button(new Rect(x, y, 115, 20), label);
		if (pressed) {
			blockScreen = false;
		}
		return pressed;
	}
}
