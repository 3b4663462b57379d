using UnityEngine;

using EduUtils.Events;

using EduUtils.Interface.Events;

using System.Diagnostics;

public class TeachersWandButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
		gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += openTeachersWand;
	}
	void openTeachersWand(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.MOUSE_DOWN)
		{
			UnityEngine.Debug.Log(UnityEngine.Application.dataPath);
			// Opens Explorer on "Zauberstab des Lehrers", one folder above Application.dataPath,
			// through the relative argument and working directory.
			using Process process = new Process
			{
				StartInfo = new ProcessStartInfo
				{
					FileName = "explorer.exe",
					WorkingDirectory = UnityEngine.Application.dataPath ?? string.Empty,
					Arguments = @"..\Zauberstab des Lehrers",
				}
			};
			process.Start();
			
			// This blocks the main thread, and so the game, until Explorer is ready for input. An
			// Explorer that handed the folder on to a running one, or shows no window, has none to
			// wait for.
			try
			{
				process.WaitForInputIdle();
			}
			catch (System.InvalidOperationException)
			{
			}
		}
	}
}
