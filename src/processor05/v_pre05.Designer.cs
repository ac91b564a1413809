// Designer part of the main window: its menus, tool bar, status lines and file dialogs,
// joined to the handlers that the other v_pre05 files hold.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace processor05
{
	public partial class v_pre05
	{
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuNew = new System.Windows.Forms.MenuItem();
			this.menuLoadData = new System.Windows.Forms.MenuItem();
			this.menuSaveData = new System.Windows.Forms.MenuItem();
			this.menuVersion = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuLoadOutput = new System.Windows.Forms.MenuItem();
			this.menuLoadDrawing = new System.Windows.Forms.MenuItem();
			this.menuSaveDrawing = new System.Windows.Forms.MenuItem();
			this.menuLoadSetting = new System.Windows.Forms.MenuItem();
			this.menuSaveSetting = new System.Windows.Forms.MenuItem();
			this.menuSettingForEMF = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuPrintDrawing = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuDrawing = new System.Windows.Forms.MenuItem();
			this.menuDrawtxt = new System.Windows.Forms.MenuItem();
			this.menuDrawcircle = new System.Windows.Forms.MenuItem();
			this.menuDrawline = new System.Windows.Forms.MenuItem();
			this.menuDrawgrid = new System.Windows.Forms.MenuItem();
			this.menuCut = new System.Windows.Forms.MenuItem();
			this.menuDrawmat = new System.Windows.Forms.MenuItem();
			this.menuDrawbound = new System.Windows.Forms.MenuItem();
			this.menuFree_boundary = new System.Windows.Forms.MenuItem();
			this.menuDrawwater = new System.Windows.Forms.MenuItem();
			this.menu_ywt0 = new System.Windows.Forms.MenuItem();
			this.menuMovegrid = new System.Windows.Forms.MenuItem();
			this.menuApplyload = new System.Windows.Forms.MenuItem();
			this.menuAssignbeam = new System.Windows.Forms.MenuItem();
			this.menuUndo = new System.Windows.Forms.MenuItem();
			this.menuSetNewWin = new System.Windows.Forms.MenuItem();
			this.menuSetUp = new System.Windows.Forms.MenuItem();
			this.menuGeneral_para = new System.Windows.Forms.MenuItem();
			this.menuInputMat = new System.Windows.Forms.MenuItem();
			this.menuSetupStatic = new System.Windows.Forms.MenuItem();
			this.menuPreRun = new System.Windows.Forms.MenuItem();
			this.menuNextRun = new System.Windows.Forms.MenuItem();
			this.menuRun1 = new System.Windows.Forms.MenuItem();
			this.menuDyn = new System.Windows.Forms.MenuItem();
			this.menuSetupDyn = new System.Windows.Forms.MenuItem();
			this.menuFEgrid = new System.Windows.Forms.MenuItem();
			this.menuViewElem = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuView = new System.Windows.Forms.MenuItem();
			this.menuViewOptions = new System.Windows.Forms.MenuItem();
			this.menuSetScale = new System.Windows.Forms.MenuItem();
			this.menuBackgroundColor = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuMaker_Number = new System.Windows.Forms.MenuItem();
			this.menuNumber_only = new System.Windows.Forms.MenuItem();
			this.menuMarker_only = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuArial = new System.Windows.Forms.MenuItem();
			this.menuCalibri = new System.Windows.Forms.MenuItem();
			this.menuTimesR = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuPWP_all = new System.Windows.Forms.MenuItem();
			this.menuPWP_dyn = new System.Windows.Forms.MenuItem();
			this.menuPWP_sta = new System.Windows.Forms.MenuItem();
			this.menuPrint_LegendName = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuView_Img = new System.Windows.Forms.MenuItem();
			this.menuView_Dwg = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuClearNodeElem = new System.Windows.Forms.MenuItem();
			this.menuNodeSort_vh = new System.Windows.Forms.MenuItem();
			this.menuNodeSort_vv = new System.Windows.Forms.MenuItem();
			this.menuElemSort_hh = new System.Windows.Forms.MenuItem();
			this.menuElemSort_hv = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuRun_s2d = new System.Windows.Forms.MenuItem();
			this.menuRun_d2d = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuHelp_web = new System.Windows.Forms.MenuItem();
			this.menuHelpAbout = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarView = new System.Windows.Forms.ToolBarButton();
			this.toolBarDrawNo = new System.Windows.Forms.ToolBarButton();
			this.toolBarDrawTxt = new System.Windows.Forms.ToolBarButton();
			this.toolBarDrawLine = new System.Windows.Forms.ToolBarButton();
			this.toolBarCut = new System.Windows.Forms.ToolBarButton();
			this.toolBarDrawElm = new System.Windows.Forms.ToolBarButton();
			this.toolBarAssignMat = new System.Windows.Forms.ToolBarButton();
			this.toolBarDefineBoundary = new System.Windows.Forms.ToolBarButton();
			this.toolBarDefineWater = new System.Windows.Forms.ToolBarButton();
			this.toolBarMoveGridLine = new System.Windows.Forms.ToolBarButton();
			this.toolBarApplyPressureBoundary = new System.Windows.Forms.ToolBarButton();
			this.toolBarDefineBeam_Bar = new System.Windows.Forms.ToolBarButton();
			this.toolBar_ywt0 = new System.Windows.Forms.ToolBarButton();
			this.toolBarUndo = new System.Windows.Forms.ToolBarButton();
			this.toolBarSetNewWin = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.lblxy = new System.Windows.Forms.Label();
			this.lb_tool = new System.Windows.Forms.Label();
			this.openFileCstDyn = new System.Windows.Forms.OpenFileDialog();
			this.saveFileCstDyn = new System.Windows.Forms.SaveFileDialog();
			this.openFileOutput = new System.Windows.Forms.OpenFileDialog();
			this.openFileDraw = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDraw = new System.Windows.Forms.SaveFileDialog();
			this.openFileSetting = new System.Windows.Forms.OpenFileDialog();
			this.saveFileSetting = new System.Windows.Forms.SaveFileDialog();
			this.printerGraph = new System.Windows.Forms.PrintDialog();
			this.printGraph = new System.Drawing.Printing.PrintDocument();
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItem1,
			this.menuDrawing,
			this.menuSetUp,
			this.menuItem7,
			this.menuItem8,
			this.menuItem2,
			this.menuItem3});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuNew,
			this.menuLoadData,
			this.menuSaveData,
			this.menuVersion,
			this.menuItem4,
			this.menuLoadOutput,
			this.menuLoadDrawing,
			this.menuSaveDrawing,
			this.menuLoadSetting,
			this.menuSaveSetting,
			this.menuSettingForEMF,
			this.menuItem6,
			this.menuPrintDrawing,
			this.menuExit});
			this.menuItem1.Text = "&File";
			// 
			// menuNew
			// 
			this.menuNew.Index = 0;
			this.menuNew.Text = "&New Window";
			this.menuNew.Click += new System.EventHandler(this.menuNew_Click);
			// 
			// menuLoadData
			// 
			this.menuLoadData.Index = 1;
			this.menuLoadData.Text = "&Open Model (*.sta / *.dyn)...";
			this.menuLoadData.Click += new System.EventHandler(this.menuLoadData_Click);
			// 
			// menuSaveData
			// 
			this.menuSaveData.Index = 2;
			this.menuSaveData.Text = "&Save Model (*.sta / *.dyn)...";
			this.menuSaveData.Click += new System.EventHandler(this.menuSaveData_Click);
			// 
			// menuVersion
			// 
			this.menuVersion.Index = 3;
			this.menuVersion.Text = "Input of an Older Version...";
			this.menuVersion.Click += new System.EventHandler(this.menuVersion_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 4;
			this.menuItem4.Text = "-";
			// 
			// menuLoadOutput
			// 
			this.menuLoadOutput.Index = 5;
			this.menuLoadOutput.Text = "Load &Results (*.dis, *.sig)...";
			this.menuLoadOutput.Click += new System.EventHandler(this.menuLoadOutput_Click);
			// 
			// menuLoadDrawing
			// 
			this.menuLoadDrawing.Index = 6;
			this.menuLoadDrawing.Text = "Show a Drawing or Image...";
			this.menuLoadDrawing.Click += new System.EventHandler(this.menuLoadDrawing_Click);
			// 
			// menuSaveDrawing
			// 
			this.menuSaveDrawing.Index = 7;
			this.menuSaveDrawing.Text = "Save the Drawing...";
			this.menuSaveDrawing.Click += new System.EventHandler(this.menuSaveDrawing_Click);
			// 
			// menuLoadSetting
			// 
			this.menuLoadSetting.Index = 8;
			this.menuLoadSetting.Text = "Load View Settings...";
			this.menuLoadSetting.Click += new System.EventHandler(this.menuLoadSetting_Click);
			// 
			// menuSaveSetting
			// 
			this.menuSaveSetting.Index = 9;
			this.menuSaveSetting.Text = "Save View Settings...";
			this.menuSaveSetting.Click += new System.EventHandler(this.menuSaveSetting_Click);
			// 
			// menuSettingForEMF
			// 
			this.menuSettingForEMF.Index = 10;
			this.menuSettingForEMF.Text = "Save Drawing with View Settings...";
			this.menuSettingForEMF.Click += new System.EventHandler(this.menuSettingForEMF_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 11;
			this.menuItem6.Text = "-";
			// 
			// menuPrintDrawing
			// 
			this.menuPrintDrawing.Index = 12;
			this.menuPrintDrawing.Text = "&Print...";
			this.menuPrintDrawing.Click += new System.EventHandler(this.menuPrintDrawing_Click);
			// 
			// menuExit
			// 
			this.menuExit.Index = 13;
			this.menuExit.Text = "E&xit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuDrawing
			// 
			this.menuDrawing.Index = 1;
			this.menuDrawing.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuDrawtxt,
			this.menuDrawcircle,
			this.menuDrawline,
			this.menuDrawgrid,
			this.menuCut,
			this.menuDrawmat,
			this.menuDrawbound,
			this.menuFree_boundary,
			this.menuDrawwater,
			this.menu_ywt0,
			this.menuMovegrid,
			this.menuApplyload,
			this.menuAssignbeam,
			this.menuUndo,
			this.menuSetNewWin});
			this.menuDrawing.Text = "&Drawing";
			// 
			// menuDrawtxt
			// 
			this.menuDrawtxt.Index = 0;
			this.menuDrawtxt.Text = "Text";
			this.menuDrawtxt.Click += new System.EventHandler(this.menuDrawtxt_Click);
			// 
			// menuDrawcircle
			// 
			this.menuDrawcircle.Index = 1;
			this.menuDrawcircle.Text = "Circle";
			this.menuDrawcircle.Click += new System.EventHandler(this.menuDrawcircle_Click);
			// 
			// menuDrawline
			// 
			this.menuDrawline.Index = 2;
			this.menuDrawline.Text = "Line (Split Elements)";
			this.menuDrawline.Click += new System.EventHandler(this.menuDrawline_Click);
			// 
			// menuDrawgrid
			// 
			this.menuDrawgrid.Index = 3;
			this.menuDrawgrid.Text = "Grid of Elements...";
			this.menuDrawgrid.Click += new System.EventHandler(this.menuDrawgrid_Click);
			// 
			// menuCut
			// 
			this.menuCut.Index = 4;
			this.menuCut.Text = "Cut Elements";
			this.menuCut.Click += new System.EventHandler(this.menuCut_Click);
			// 
			// menuDrawmat
			// 
			this.menuDrawmat.Index = 5;
			this.menuDrawmat.Text = "Assign Material";
			this.menuDrawmat.Click += new System.EventHandler(this.menuDrawmat_Click);
			// 
			// menuDrawbound
			// 
			this.menuDrawbound.Index = 6;
			this.menuDrawbound.Text = "Define Boundary Codes";
			this.menuDrawbound.Click += new System.EventHandler(this.menuDrawbound_Click);
			// 
			// menuFree_boundary
			// 
			this.menuFree_boundary.Index = 7;
			this.menuFree_boundary.Text = "Free All Boundaries";
			this.menuFree_boundary.Click += new System.EventHandler(this.menuFree_boundary_Click);
			// 
			// menuDrawwater
			// 
			this.menuDrawwater.Index = 8;
			this.menuDrawwater.Text = "Define Water Table";
			this.menuDrawwater.Click += new System.EventHandler(this.menuDrawwater_Click);
			// 
			// menu_ywt0
			// 
			this.menu_ywt0.Index = 9;
			this.menu_ywt0.Text = "Rising Water Level (ywt0)";
			this.menu_ywt0.Click += new System.EventHandler(this.menu_ywt0_Click);
			// 
			// menuMovegrid
			// 
			this.menuMovegrid.Index = 10;
			this.menuMovegrid.Text = "Move a Grid Line";
			this.menuMovegrid.Click += new System.EventHandler(this.menuMovegrid_Click);
			// 
			// menuApplyload
			// 
			this.menuApplyload.Index = 11;
			this.menuApplyload.Text = "Apply Pressure on a Boundary";
			this.menuApplyload.Click += new System.EventHandler(this.menuApplyload_Click);
			// 
			// menuAssignbeam
			// 
			this.menuAssignbeam.Index = 12;
			this.menuAssignbeam.Text = "Assign Beam/Bar";
			this.menuAssignbeam.Click += new System.EventHandler(this.menuAssignbeam_Click);
			// 
			// menuUndo
			// 
			this.menuUndo.Index = 13;
			this.menuUndo.Text = "Undo the Model";
			this.menuUndo.Click += new System.EventHandler(this.menuUndo_Click);
			// 
			// menuSetNewWin
			// 
			this.menuSetNewWin.Index = 14;
			this.menuSetNewWin.Text = "Set the View Window";
			this.menuSetNewWin.Click += new System.EventHandler(this.menuSetNewWin_Click);
			// 
			// menuSetUp
			// 
			this.menuSetUp.Index = 2;
			this.menuSetUp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuGeneral_para,
			this.menuInputMat,
			this.menuSetupStatic,
			this.menuPreRun,
			this.menuNextRun,
			this.menuRun1,
			this.menuDyn,
			this.menuSetupDyn,
			this.menuFEgrid,
			this.menuViewElem});
			this.menuSetUp.Text = "&Model Setup";
			// 
			// menuGeneral_para
			// 
			this.menuGeneral_para.Index = 0;
			this.menuGeneral_para.Text = "&General Parameters...";
			this.menuGeneral_para.Click += new System.EventHandler(this.menuGeneral_para_Click);
			// 
			// menuInputMat
			// 
			this.menuInputMat.Index = 1;
			this.menuInputMat.Text = "&Materials...";
			this.menuInputMat.Click += new System.EventHandler(this.menuInputMat_Click);
			// 
			// menuSetupStatic
			// 
			this.menuSetupStatic.Index = 2;
			this.menuSetupStatic.Text = "&Static Runs...";
			this.menuSetupStatic.Click += new System.EventHandler(this.menuSetupStatic_Click);
			// 
			// menuPreRun
			// 
			this.menuPreRun.Index = 3;
			this.menuPreRun.Text = "Previous Run";
			this.menuPreRun.Click += new System.EventHandler(this.menuPreRun_Click);
			// 
			// menuNextRun
			// 
			this.menuNextRun.Index = 4;
			this.menuNextRun.Text = "Next Run";
			this.menuNextRun.Click += new System.EventHandler(this.menuNextRun_Click);
			// 
			// menuRun1
			// 
			this.menuRun1.Index = 5;
			this.menuRun1.Text = "Run 1";
			this.menuRun1.Click += new System.EventHandler(this.menuRun1_Click);
			// 
			// menuDyn
			// 
			this.menuDyn.Index = 6;
			this.menuDyn.Text = "Dynamic Analysis On/Off";
			this.menuDyn.Click += new System.EventHandler(this.menuDyn_Click);
			// 
			// menuSetupDyn
			// 
			this.menuSetupDyn.Index = 7;
			this.menuSetupDyn.Text = "&Dynamic Setup...";
			this.menuSetupDyn.Click += new System.EventHandler(this.menuSetupDyn_Click);
			// 
			// menuFEgrid
			// 
			this.menuFEgrid.Index = 8;
			this.menuFEgrid.Text = "&Nodes...";
			this.menuFEgrid.Click += new System.EventHandler(this.menuFEgrid_Click);
			// 
			// menuViewElem
			// 
			this.menuViewElem.Index = 9;
			this.menuViewElem.Text = "&Elements...";
			this.menuViewElem.Click += new System.EventHandler(this.menuViewElem_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 3;
			this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuView,
			this.menuViewOptions,
			this.menuSetScale,
			this.menuBackgroundColor,
			this.menuItem5,
			this.menuItem9,
			this.menuItem10,
			this.menuPrint_LegendName,
			this.menuItem11});
			this.menuItem7.Text = "&View";
			// 
			// menuView
			// 
			this.menuView.Index = 0;
			this.menuView.Text = "&Redraw";
			this.menuView.Click += new System.EventHandler(this.menuView_Click);
			// 
			// menuViewOptions
			// 
			this.menuViewOptions.Index = 1;
			this.menuViewOptions.Text = "View &Options...";
			this.menuViewOptions.Click += new System.EventHandler(this.menuViewOptions_Click);
			// 
			// menuSetScale
			// 
			this.menuSetScale.Index = 2;
			this.menuSetScale.Text = "Window, Axis, Text and &Scale...";
			this.menuSetScale.Click += new System.EventHandler(this.menuSetScale_Click);
			// 
			// menuBackgroundColor
			// 
			this.menuBackgroundColor.Index = 3;
			this.menuBackgroundColor.Text = "Background Colour";
			this.menuBackgroundColor.Click += new System.EventHandler(this.menuBackgroundColor_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuMaker_Number,
			this.menuNumber_only,
			this.menuMarker_only});
			this.menuItem5.Text = "Node Markers";
			// 
			// menuMaker_Number
			// 
			this.menuMaker_Number.Index = 0;
			this.menuMaker_Number.Text = "Markers and Numbers";
			this.menuMaker_Number.Click += new System.EventHandler(this.menuMaker_Number_Click);
			// 
			// menuNumber_only
			// 
			this.menuNumber_only.Index = 1;
			this.menuNumber_only.Text = "Numbers Only";
			this.menuNumber_only.Click += new System.EventHandler(this.menuNumber_only_Click);
			// 
			// menuMarker_only
			// 
			this.menuMarker_only.Index = 2;
			this.menuMarker_only.Text = "Markers Only";
			this.menuMarker_only.Click += new System.EventHandler(this.menuMarker_only_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 5;
			this.menuItem9.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuArial,
			this.menuCalibri,
			this.menuTimesR});
			this.menuItem9.Text = "Font";
			// 
			// menuArial
			// 
			this.menuArial.Index = 0;
			this.menuArial.Text = "Arial";
			this.menuArial.Click += new System.EventHandler(this.menuArial_Click);
			// 
			// menuCalibri
			// 
			this.menuCalibri.Index = 1;
			this.menuCalibri.Text = "Calibri";
			this.menuCalibri.Click += new System.EventHandler(this.menuCalibri_Click);
			// 
			// menuTimesR
			// 
			this.menuTimesR.Index = 2;
			this.menuTimesR.Text = "Times New Roman";
			this.menuTimesR.Click += new System.EventHandler(this.menuTimesR_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 6;
			this.menuItem10.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuPWP_all,
			this.menuPWP_dyn,
			this.menuPWP_sta});
			this.menuItem10.Text = "Pore Pressures Shown";
			// 
			// menuPWP_all
			// 
			this.menuPWP_all.Index = 0;
			this.menuPWP_all.Text = "All";
			this.menuPWP_all.Click += new System.EventHandler(this.menuPWP_all_Click);
			// 
			// menuPWP_dyn
			// 
			this.menuPWP_dyn.Index = 1;
			this.menuPWP_dyn.Text = "Dynamic";
			this.menuPWP_dyn.Click += new System.EventHandler(this.menuPWP_dyn_Click);
			// 
			// menuPWP_sta
			// 
			this.menuPWP_sta.Index = 2;
			this.menuPWP_sta.Text = "Static";
			this.menuPWP_sta.Click += new System.EventHandler(this.menuPWP_sta_Click);
			// 
			// menuPrint_LegendName
			// 
			this.menuPrint_LegendName.Index = 7;
			this.menuPrint_LegendName.Text = "Print the Legend Name";
			this.menuPrint_LegendName.Click += new System.EventHandler(this.menuPrint_LegendName_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 8;
			this.menuItem11.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuView_Img,
			this.menuView_Dwg});
			this.menuItem11.Text = "Background";
			// 
			// menuView_Img
			// 
			this.menuView_Img.Index = 0;
			this.menuView_Img.Text = "Image";
			this.menuView_Img.Click += new System.EventHandler(this.menuView_Img_Click);
			// 
			// menuView_Dwg
			// 
			this.menuView_Dwg.Index = 1;
			this.menuView_Dwg.Text = "Drawing";
			this.menuView_Dwg.Click += new System.EventHandler(this.menuView_Dwg_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 4;
			this.menuItem8.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuClearNodeElem,
			this.menuNodeSort_vh,
			this.menuNodeSort_vv,
			this.menuElemSort_hh,
			this.menuElemSort_hv});
			this.menuItem8.Text = "S&ort and Clean";
			// 
			// menuClearNodeElem
			// 
			this.menuClearNodeElem.Index = 0;
			this.menuClearNodeElem.Text = "Clear Duplicate Nodes and Elements";
			this.menuClearNodeElem.Click += new System.EventHandler(this.menuClearNodeElem_Click);
			// 
			// menuNodeSort_vh
			// 
			this.menuNodeSort_vh.Index = 1;
			this.menuNodeSort_vh.Text = "Sort Nodes and Elements Horizontally";
			this.menuNodeSort_vh.Click += new System.EventHandler(this.menuNodeSort_vh_Click);
			// 
			// menuNodeSort_vv
			// 
			this.menuNodeSort_vv.Index = 2;
			this.menuNodeSort_vv.Text = "Sort Nodes Horizontally, Elements Vertically";
			this.menuNodeSort_vv.Click += new System.EventHandler(this.menuNodeSort_vv_Click);
			// 
			// menuElemSort_hh
			// 
			this.menuElemSort_hh.Index = 3;
			this.menuElemSort_hh.Text = "Sort Nodes Vertically, Elements Horizontally";
			this.menuElemSort_hh.Click += new System.EventHandler(this.menuElemSort_hh_Click);
			// 
			// menuElemSort_hv
			// 
			this.menuElemSort_hv.Index = 4;
			this.menuElemSort_hv.Text = "Sort Nodes and Elements Vertically";
			this.menuElemSort_hv.Click += new System.EventHandler(this.menuElemSort_hv_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 5;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuRun_s2d,
			this.menuRun_d2d});
			this.menuItem2.Text = "&Run";
			// 
			// menuRun_s2d
			// 
			this.menuRun_s2d.Index = 0;
			this.menuRun_s2d.Text = "&Static Analysis...";
			this.menuRun_s2d.Click += new System.EventHandler(this.menuRun_s2d_Click);
			// 
			// menuRun_d2d
			// 
			this.menuRun_d2d.Index = 1;
			this.menuRun_d2d.Text = "&Dynamic Analysis...";
			this.menuRun_d2d.Click += new System.EventHandler(this.menuRun_d2d_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 6;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuHelp_web,
			this.menuHelpAbout});
			this.menuItem3.Text = "&Help";
			// 
			// menuHelp_web
			// 
			this.menuHelp_web.Index = 0;
			this.menuHelp_web.Text = "&Web Page";
			this.menuHelp_web.Click += new System.EventHandler(this.menuHelp_web_Click);
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Index = 1;
			this.menuHelpAbout.Text = "&About...";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.toolBarNew,
			this.toolBarOpen,
			this.toolBarSave,
			this.toolBarView,
			this.toolBarDrawNo,
			this.toolBarDrawTxt,
			this.toolBarDrawLine,
			this.toolBarCut,
			this.toolBarDrawElm,
			this.toolBarAssignMat,
			this.toolBarDefineBoundary,
			this.toolBarDefineWater,
			this.toolBarMoveGridLine,
			this.toolBarApplyPressureBoundary,
			this.toolBarDefineBeam_Bar,
			this.toolBar_ywt0,
			this.toolBarUndo,
			this.toolBarSetNewWin});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.TabIndex = 0;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarNew
			// 
			this.toolBarNew.Name = "toolBarNew";
			this.toolBarNew.Text = "New";
			// 
			// toolBarOpen
			// 
			this.toolBarOpen.Name = "toolBarOpen";
			this.toolBarOpen.Text = "Open";
			// 
			// toolBarSave
			// 
			this.toolBarSave.Name = "toolBarSave";
			this.toolBarSave.Text = "Save";
			// 
			// toolBarView
			// 
			this.toolBarView.Name = "toolBarView";
			this.toolBarView.Text = "View";
			// 
			// toolBarDrawNo
			// 
			this.toolBarDrawNo.Name = "toolBarDrawNo";
			this.toolBarDrawNo.Text = "Select";
			// 
			// toolBarDrawTxt
			// 
			this.toolBarDrawTxt.Name = "toolBarDrawTxt";
			this.toolBarDrawTxt.Text = "Text";
			// 
			// toolBarDrawLine
			// 
			this.toolBarDrawLine.Name = "toolBarDrawLine";
			this.toolBarDrawLine.Text = "Line";
			// 
			// toolBarCut
			// 
			this.toolBarCut.Name = "toolBarCut";
			this.toolBarCut.Text = "Cut";
			// 
			// toolBarDrawElm
			// 
			this.toolBarDrawElm.Name = "toolBarDrawElm";
			this.toolBarDrawElm.Text = "Grid";
			// 
			// toolBarAssignMat
			// 
			this.toolBarAssignMat.Name = "toolBarAssignMat";
			this.toolBarAssignMat.Text = "Mat";
			// 
			// toolBarDefineBoundary
			// 
			this.toolBarDefineBoundary.Name = "toolBarDefineBoundary";
			this.toolBarDefineBoundary.Text = "Bound";
			// 
			// toolBarDefineWater
			// 
			this.toolBarDefineWater.Name = "toolBarDefineWater";
			this.toolBarDefineWater.Text = "Water";
			// 
			// toolBarMoveGridLine
			// 
			this.toolBarMoveGridLine.Name = "toolBarMoveGridLine";
			this.toolBarMoveGridLine.Text = "Move";
			// 
			// toolBarApplyPressureBoundary
			// 
			this.toolBarApplyPressureBoundary.Name = "toolBarApplyPressureBoundary";
			this.toolBarApplyPressureBoundary.Text = "Press";
			// 
			// toolBarDefineBeam_Bar
			// 
			this.toolBarDefineBeam_Bar.Name = "toolBarDefineBeam_Bar";
			this.toolBarDefineBeam_Bar.Text = "Beam";
			// 
			// toolBar_ywt0
			// 
			this.toolBar_ywt0.Name = "toolBar_ywt0";
			this.toolBar_ywt0.Text = "ywt0";
			// 
			// toolBarUndo
			// 
			this.toolBarUndo.Name = "toolBarUndo";
			this.toolBarUndo.Text = "Undo";
			// 
			// toolBarSetNewWin
			// 
			this.toolBarSetNewWin.Name = "toolBarSetNewWin";
			this.toolBarSetNewWin.Text = "Window";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lblxy
			// 
			this.lblxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblxy.Location = new System.Drawing.Point(0, 520);
			this.lblxy.Name = "lblxy";
			this.lblxy.Size = new System.Drawing.Size(400, 20);
			this.lblxy.TabIndex = 1;
			// 
			// lb_tool
			// 
			this.lb_tool.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lb_tool.Location = new System.Drawing.Point(410, 520);
			this.lb_tool.Name = "lb_tool";
			this.lb_tool.Size = new System.Drawing.Size(600, 20);
			this.lb_tool.TabIndex = 2;
			// 
			// openFileCstDyn
			// 
			this.openFileCstDyn.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileCstDyn_FileOk);
			// 
			// saveFileCstDyn
			// 
			this.saveFileCstDyn.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileCstDyn_FileOk);
			// 
			// openFileOutput
			// 
			this.openFileOutput.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileOutput_FileOk);
			// 
			// openFileDraw
			// 
			this.openFileDraw.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDraw_FileOk);
			// 
			// saveFileDraw
			// 
			this.saveFileDraw.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDraw_FileOk);
			// 
			// openFileSetting
			// 
			this.openFileSetting.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileSetting_FileOk);
			// 
			// saveFileSetting
			// 
			this.saveFileSetting.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileSetting_FileOk);
			// 
			// printerGraph
			// 
			this.printerGraph.Document = this.printGraph;
			// 
			// pageSetupDialog1
			// 
			this.pageSetupDialog1.Document = this.printGraph;
			// 
			// v_pre05
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(1024, 560);
			this.Controls.Add(this.lb_tool);
			this.Controls.Add(this.lblxy);
			this.Controls.Add(this.toolBar1);
			this.Menu = this.mainMenu1;
			this.Name = "v_pre05";
			this.Text = "2-D Finite Element Model";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.v_pre05_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.v_pre05_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.v_pre05_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.v_pre05_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.v_pre05_MouseUp);
			this.Resize += new System.EventHandler(this.v_pre05_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.v_pre05_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
