/*
 * Integer ordering keys for menus and menu items when menus are merged. Top-level menus take
 * values from 1000 to 19000. Each menu's items take a block of higher values, and the blocks
 * follow the same order as the menus. Nested submenu items sit above 1,250,000, after every other
 * entry. Because the enum is internal, only its own assembly can use these names.
 */
using System.Reflection;

namespace Syritia.UIFramework.Implementation
{
    [Obfuscation(Exclude = true)]
    internal enum MenuMergeOrder
    {
        /// <summary>
        /// Top-level menus are spaced at least 1000 apart, which leaves room for new entries
        /// between them; Project (5000) and Build (7000), for example, leave 5001 to 6999 free.
        /// </summary>
        File = 1000,   
        Edit = 2000,
        View = 3000,
        Project = 5000,
        Build = 7000,
        Debug = 9000,
        Online = 12000,
        Tools = 16000,
        Extras = 17000,
        Window = 18000,
        Help = 19000,

        // File subitems
        File_NewFile = 21000,
        File_NewProject = 22000,
        File_OpenFile = 23000,
        File_OpenProject = 24000,
        File_Save = 25000,
        /// <summary>
        /// Variants of a command follow its base value in steps of 200: Save is 25000, SaveAs 25200
        /// and SaveAll 25400, and SaveProject starts the next thousand at 26000.
        /// </summary>
        File_SaveAs = 25200,
        File_SaveAll = 25400,
        File_SaveProject = 26000,
        File_SaveProjectAs = 26200,
        File_Close = 27000,
        File_CloseAll = 27200,
        File_CloseProject = 28000,
        File_Import = 30000,
        File_ImportPlcOpenXml = 30200,
        File_Export = 31000,
        File_PageSetup = 32000,
        File_PrintPreview = 33000,
        File_Print = 34000,
        File_RecentFiles = 35000,
        File_RecentProjects = 36000,
        File_Exit = 39000,
        /// <summary>
        /// File_Exit and Application_Exit share 39000, so they are equal as enum values and order
        /// at the same place; converting 39000 back to a name may yield either.
        /// </summary>
        Application_Exit = 39000,
        
        // Edit subitems
        Edit_Undo = 41000,   
        Edit_Redo = 42000,
        Edit_Cut = 43000,  
        Edit_Copy = 44000,  
        Edit_Paste = 45000,
        Edit_Insert = 46000,
        Edit_Delete = 47000,
        Edit_SelectAll = 48000,
        Edit_Find = 49000,
        Edit_Replace = 50000,
        Edit_Goto = 51000,
        Edit_Advanced = 53000,
        Edit_Bookmarks = 55000,    
        Edit_Outlining = 56000,
        /// <summary>
        /// Nested items use steps of 100 within their group, so they keep declaration order; Toggle
        /// at 1253100 comes before Next at 1253500.
        /// </summary>
        Edit_Bookmarks_Toggle = 1253100,
        Edit_Bookmarks_Enable = 1253200,
        Edit_Bookmarks_EnableAll = 1253300,
        Edit_Bookmarks_Previous = 1253400,
        Edit_Bookmarks_Next = 1253500,
        Edit_Bookmarks_ClearAll = 1253600,
        Edit_Advanced_Tabify = 1254100,
        Edit_Advanced_UnTabify = 1254200,
        Edit_Advanced_Uppercase = 1254300,
        Edit_Advanced_Lowercase = 1254400,
        Edit_Advanced_Comment = 1254500,
        Edit_Advanced_UnComment = 1254600,
        Edit_Advanced_Increase = 1254700,
        Edit_Advanced_Decrease = 1254800,
        Edit_Outlining_ToggleExpansion = 1255100,
        Edit_Outlining_ToggleAll = 1255200,
        Edit_Outlining_Stop = 1255300,
        Edit_Outlining_Collapse = 1255400,

        // View subitems
        View_FullScreen = 61000,
        View_Zoom = 62000,
        /// <summary>
        /// The zoom choices continue the thousand steps after View_Zoom, outside the nested range,
        /// so they order as its siblings.
        /// </summary>
        View_Zoom_Last = 63000,
        View_Zoom_PageWidth = 64000,
        View_Zoom_WholeWidth = 65000,
        View_Zoom_Procent = 66000,

        // Project subitems
        Project_Make = 101000,
        Project_BuildAll = 102000,   
        Project_AddNew = 103000,
        Project_AddExisting = 104000,
        Project_Compare = 110000,
        
        // Online subitems
        Online_Start = 151000,
        Online_Stop = 152000,
        Online_HotStart = 153000,
        Online_WarmStart = 154000,
        Online_ColdStart = 155000,
        Online_Reset = 156000,
        Online_ToggleOnline = 157000,
        Online_SimulationMode = 158000,
        Online_Connect = 159000,
        /// <summary>
        /// Each group of commands starts a new ten-thousand block: run control from 151000,
        /// breakpoints from 171000 and stepping from 181000.
        /// </summary>
        Online_ToggleBreakpoint = 171000,
        Online_RemoveAllBreakpoints = 172000,
        Online_EnableDisableBreakpoint = 173000,
        Online_DisableAllBreakpoints = 174000,
        Online_StepInto = 181000,
        Online_StepOver = 182000,
        Online_StepOut = 183000,
        Online_UploadProjectSources = 191000,

        // Tools subitems
        Tools_Login = 341000,  
        Tools_Logout = 342000,  
        Tools_ChangePassword = 343000, 
        Tools_UserAdministration = 344000,
        Tools_PathAdministration = 345000,

        // Extras subitems
        Extras_CatalogManagement = 346000,
        Extras_Options = 361000,
        
        // Window subitems
        Window_New = 381000,  
        Window_Floating = 383000,  
        Window_Dockable = 384000,     
        Window_Tabbed = 385000,        
        /// <summary>
        /// UnTabbed uses a half step, 385500, to fall between Tabbed (385000) and AutoHide
        /// (386000).
        /// </summary>
        Window_UnTabbed = 385500,
        Window_AutoHide = 386000,      
        Window_Hide = 387000,         
        Window_Cascade = 390000,      
        Window_TileHorizontally = 391000, 
        Window_TileVertically = 392000,  
        Window_CloseAll = 393000,
        Window_ResetLayout = 394000,
        
        // Help subitems
        Help_About = 410000
    }
}
