/*
 * Settings of one objective: name, magnification, distances, focus height bounds and reference
 * height, and autofocus types for thin and thick plates. It also holds coarse and fine autofocus
 * parameters, the wheel position and the correction image. Saving is recursive by default.
 */
using Helper.Config;


namespace Helper.Interfaces.Device;

public interface IObjective
{
    string Name { get; }
    double Magnification { get;  }
    double FocalDistance { get; set; }
    double WorkingDistance { get; }
    double MaxAFThinPlateThickness { get; }
    enAF_TYPE AF_Type_ThinPlates { get; }
    enAF_TYPE AF_Type_ThickPlates { get; }
    bool FineScanLowPassFiltering { get; }
    int WheelPosition { get; }
    double DefaultFocusHeight { get; }
    double Z_Ref_Height { get; }
    double MinimalFocusHeight { get; }
    double MaximalFocusHeight { get; }
    string CorrectionImage { get; }
    double FASCC_AF_Shift { get; }
    double AF_WellBorderDistance { get; }
    JobParam_PrepareAutofocus AutofocusParameter_Coarse { get; }
    JobParam_PrepareAutofocus AutofocusParameter_Fine { get; }

    void SaveConfiguration(bool recursive = true);
}
