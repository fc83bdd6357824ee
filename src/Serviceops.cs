namespace LANNOLOR.SetupEditorEx.Gui
{
	/// <summary>
	/// List of service type (to be executed by client), indicated by the op id.
	/// </summary>
	public enum Serviceops : int
	{
        //Service commands to River Network.
        /// <summary>Open river network command id</summary>
		SB_OPEN_RIVER_NETWORK = 1,
        /// <summary>Open time series command id</summary>
        SB_OPEN_TIME_SERIES,
        /// <summary>Open boundary condition command id</summary>
        SB_OPEN_BOUNDARY_CONDITIONS,
        /// <summary>Open cross section command id</summary>
        SB_OPEN_CROSS_SECTION,
        /// <summary>Open M11 hydrodynamics model data command id</summary>
		SB_OPEN_M11_HD_MODEL_DATA,
        /// <summary>Open M11 advection-dispersion model data command id</summary>
        SB_OPEN_M11_AD_MODEL_DATA,
        /// <summary>Open M11 sediment transport model data command id</summary>
		SB_OPEN_M11_ST_MODEL_DATA,
        /// <summary>Open M11 water quality model data command id</summary>
		SB_OPEN_M11_WQ_MODEL_DATA,
        /// <summary>Open M11 rainfall/runoff model data command id</summary>
		SB_OPEN_M11_NAM_MODEL_DATA,
        /// <summary>Open M11 flood forecasting model data command id</summary>
		SB_OPEN_M11_FF_MODEL_DATA,
        /// <summary>Join project command id</summary>
		SB_JOIN_PROJECT = 23,
        /// <summary>Leave project command id</summary>
        SB_LEAVE_PROJECT,        
        /// <summary>Get project information command id</summary>
        SB_GET_PROJECT_INFO,

        //Service commands between River Network and Setup Editor: Get Data
        /// <summary>Get cross section data command id</summary>
        SB_GET_CROSSSECTION_DATA = 40,
        /// <summary>Get M11 hydrodynamics model data command id</summary>
        SB_GET_M11_HD_MODEL_DATA  ,
        /// <summary>Get M11 advection-dispersion model data command id</summary>
        SB_GET_M11_AD_MODEL_DATA  ,
        /// <summary>Get M11 sediment transport model data command id</summary>
        SB_GET_M11_ST_MODEL_DATA  ,
        /// <summary>Get M11 water quality model data command id</summary>
        SB_GET_M11_WQ_MODEL_DATA  ,
        /// <summary>Get M11 rainfall/runoff model data command id</summary>
        SB_GET_M11_NAM_MODEL_DATA ,
        /// <summary>Get M11 flood forecasting model data command id</summary>
        SB_GET_M11_FF_MODEL_DATA  ,
        /// <summary>Get M11 boundary data command id</summary>
        SB_GET_M11_BOUNDARY_DATA  ,
        /// <summary>Get M11 cross section data (xfx) command id</summary>
        SB_GET_XFX_XSECTION       ,
        /// <summary>Get cross section radius command id</summary>
        SB_GET_XSECTION_RADIUS    ,
        /// <summary>Get HD user defined marks command id</summary>
        SB_GET_HD_USERDEF_MARK    ,
        /// <summary>Get HD map information command id</summary>
        SB_GET_HD_MAPS            ,
        /// <summary>Get network branch list command id</summary>
        SB_GET_NWK_BRANCHLIST     ,
        /// <summary>Get M11 Digitisation model data command id</summary>
        SB_GET_M11_DA_MODEL_DATA  ,


        //Service commands between River Network and Setup Editor: Insert Data
        /// <summary>Insert cross section data command id</summary>
        SB_INSERT_CROSSSECTION_DATA = 60,
        /// <summary>Insert M11 hydrodynamics model data command id</summary>
        SB_INSERT_M11_HD_MODEL_DATA  ,
        /// <summary>Insert M11 advection-dispersion model data command id</summary>
        SB_INSERT_M11_AD_MODEL_DATA  ,
        /// <summary>Insert M11 sediment transport model data command id</summary>
        SB_INSERT_M11_ST_MODEL_DATA  ,
        /// <summary>Insert M11 water quality model data command id</summary>
        SB_INSERT_M11_WQ_MODEL_DATA  ,
        /// <summary>Insert M11 rainfall/runoff model data command id</summary>
        SB_INSERT_M11_NAM_MODEL_DATA ,
        /// <summary>Insert M11 flood forecasting model data command id</summary>
        SB_INSERT_M11_FF_MODEL_DATA  ,
        /// <summary>Insert M11 boundary data command id</summary>
        SB_INSERT_M11_BOUNDARY_DATA  ,

        //Service commands between River Network and Setup Editor: Delete Data
        /// <summary>Delete cross section data command id</summary>
        SB_DELETE_CROSSSECTION_DATA = 80,
        /// <summary>Delete M11 hydrodynamics model data command id</summary>
        SB_DELETE_M11_HD_MODEL_DATA  ,
        /// <summary>Delete M11 advection-dispersion model data command id</summary>
        SB_DELETE_M11_AD_MODEL_DATA  ,
        /// <summary>Delete M11 sediment transport model data command id</summary>
        SB_DELETE_M11_ST_MODEL_DATA  ,
        /// <summary>Delete M11 water quality model data command id</summary>
        SB_DELETE_M11_WQ_MODEL_DATA  ,
        /// <summary>Delete M11 rainfall/runoff model data command id</summary>
        SB_DELETE_M11_NAM_MODEL_DATA ,
        /// <summary>Delete M11 flood forecasting model data command id</summary>
        SB_DELETE_M11_FF_MODEL_DATA  ,
        /// <summary>Delete M11 boundary data command id</summary>
        SB_DELETE_M11_BOUNDARY_DATA  ,

        //Service commands between River Network and Setup Editor: Edit Data
        /// <summary>Edit cross section data command id</summary>
        SB_EDIT_CROSSSECTION_DATA = 90,
        /// <summary>Edit M11 hydrodynamics model data command id</summary>
        SB_EDIT_M11_HD_MODEL_DATA  ,
        /// <summary>Edit M11 advection-dispersion model data command id</summary>
        SB_EDIT_M11_AD_MODEL_DATA  ,
        /// <summary>Edit M11 sediment transport model data command id</summary>
        SB_EDIT_M11_ST_MODEL_DATA  ,
        /// <summary>Edit M11 water quality model data command id</summary>
        SB_EDIT_M11_WQ_MODEL_DATA  ,
        /// <summary>Edit M11 rainfall/runoff model data command id</summary>
        SB_EDIT_M11_NAM_MODEL_DATA ,
        /// <summary>Edit M11 flood forecasting model data command id</summary>
        SB_EDIT_M11_FF_MODEL_DATA  ,
        /// <summary>Edit M11 boundary data command id</summary>
        SB_EDIT_M11_BOUNDARY_DATA  ,

        //Validations
        /// <summary>Validate river name command id</summary>
        SB_M11_VALIDATE_RIVERNAME = 200,
        /// <summary>Validate chainage command id</summary>
        SB_M11_VALIDATE_CHAINAGE,
        /// <summary>Validate chainage range command id</summary>
        SB_M11_VALIDATE_CHAINAGE_RANGE,

        //Cross-sections
        /// <summary>Retrieve cross-section zones command id</summary>
        SB_M11_RETRIEVE_XSECTION_ZONES,
        /// <summary>Retrieve cross-section angles command id</summary>
        SB_M11_RETRIEVE_XSECTION_ANGLES,
        /// <summary>Calculate the cross section flow-storage from flow-elevation command id</summary>
        SB_M11_CALCULATE_XSECTION_QH,

        /// <summary>Returns a list of the PFS names associated with a domain (the request contains a list of integers identifying the domain type. Network=0, HD=1, AD=2, etc.) command id</summary>
        SB_M11_GET_BOUNDARY_PFS_NAME_LIST = 220,

        /// Rainfall Runoff.
        /// <summary>
        /// Returns a list of the PFS names associated with a domain (the request contains a list of integers identifying the domain type. Network=0, HD=1, AD=2, etc.)
        /// </summary>
        SB_M11_GET_NAM_PFS_NAME_LIST,
    }
}
