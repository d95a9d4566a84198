/*
 * Names the kinds of axis that IAxis reports through its AxisType property; the default value is
 * X.
 */
namespace Helper.Interfaces.Diag
{
    public enum AxisType
    {
        X,
        Y,
        Z,
        Filter,
        Dichro,
        Objective,
        Led,
        Cover,
        Clamp,
        Hub,
        Lift,
        Extensor,
        Wrist,
        Grip
    }
    
}
