/*
 * Wires two buttons in a home-page window so the editor opens with either an empty project or a
 * built-in sample project. Start finds the VisionWindow on the same object, hides it and registers
 * both click handlers, so the buttons do nothing before Start runs. The sample project is parsed
 * from embedded JSON on the first click and cached in defaultProject, and later clicks reuse that
 * same object. Each handler loads the editor and then closes the window.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Vision.Manager;
using Vision.Module;

/// <summary>
/// Home Page Create Project Options script.
/// </summary>
public class HomePageCreateProjectOptions : MonoBehaviour
{
    /// <summary>
    /// The window.
    /// </summary>
    VisionWindow window = null;

    /// <summary>
    /// The create empty button.
    /// </summary>
    [SerializeField] private Button CreateEmpty;

    /// <summary>
    /// The create default button.
    /// </summary>
    [SerializeField] private Button CreateDefault;

    /// <summary>
    /// Holds the parsed sample project. It stays null until the first default-project click fills
    /// it.
    /// </summary>
    private VisionProject defaultProject = null;
    /// <summary>
    /// Embedded project JSON, stored as Base64 of its UTF-8 bytes. CreateDefaultProject reverses
    /// both steps before mapping the text to a VisionProject.
    /// </summary>
    private readonly string defaultData = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("{\"Name\":\"demo1\",\"Position\":1,\"Modules\":[{\"Files\":[{\"Path\":\"demo1/Venture1/Scenes/Scene1.vscene\",\"Name\":\"Scene1.vscene\"},{\"Path\":\"/UriImages/NavigationModels/mann.gocharacter\"},{\"Path\":\"demo1/Venture1/Scripts/CharacterController.js\",\"Name\":\"CharacterController.js\"},{\"Path\":\"demo1/Venture1/Scripts/NavigationController.js\",\"Name\":\"NavigationController.js\"},{\"Path\":\"demo1/Venture1/Scripts/ObjectController.js\",\"Name\":\"ObjectController.js\"}],\"Name\":\"Venture1\",\"ReferencedModules\":[],\"Status\":0,\"Enabled\":true}],\"CurrenModual\":\"Venture1\",\"Location\":\"demo1/demo1.visionproject\"}"));

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    void Start()
    {
        window = GetComponent<VisionWindow>();
        // The window reference must be set here, because both handlers call Close on it later.
        window.Close();
        CreateEmpty.onClick.AddListener(CreateEmptyProject);
        CreateDefault.onClick.AddListener(CreateDefaultProject);
    }

    /// <summary>
    /// Creates the default project.
    /// </summary>
    private void CreateDefaultProject()
    {
        Debug.Log("Create default Project");
        if (defaultProject == null)
        {
            var data = Convert.FromBase64String(defaultData);
            var dataString = System.Text.Encoding.UTF8.GetString(data);
            defaultProject = JsonMapper.ToObject<VisionProject>(dataString);
        }
        // Clears temporary files first, then installs the cached project with an empty path and an
        // empty save location, and only then opens the editor.
        VisionApp.ClearTmpFolder();
        ProjectManagerUtility.SetProject(defaultProject, "");
        ProjectSaver.SetSaveLocation(string.Empty);
        VisionApp.LoadEditor();
        window.Close();

    }

    /// <summary>
    /// Creates the empty project.
    /// </summary>
    private void CreateEmptyProject()
    {
        // Creates the project and loads the editor before the window is closed.
        createemptyproject();
        window.Close();
    }

    /// <summary>
    /// Createemptyprojects this instance.
    /// </summary>
    private void createemptyproject()
    {
        ProjectManagerUtility.Master.CreateNewEmptyProject();
        VisionApp.LoadEditor();
    }
}
