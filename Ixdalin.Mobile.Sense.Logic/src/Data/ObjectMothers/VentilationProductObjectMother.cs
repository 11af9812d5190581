using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Data.DataBuilders;
using Ixdalin.Mobile.Sense.Logic.Models;

namespace Ixdalin.Mobile.Sense.Logic.Data.ObjectMothers;

/// <summary>
/// Supplies the fixed list of products offered on the devices page for local connection.
/// </summary>
public class VentilationProductObjectMother
{
    private readonly II18nManager _i18NManager;

    public VentilationProductObjectMother(II18nManager i18NManager)
    {
        _i18NManager = i18NManager;
    }

    /// <summary>
    ///     Builds a List of VentilationProducts to be displayed on the devices page for local connection
    /// </summary>
    public List<VentilationProduct> GetVentilationProducts()
    {
        // This order, Sense, Waves, then HealthboxGo, is the order the list is returned in.
        return new List<VentilationProduct> { BuildSense(), BuildWaves(), BuildHealthboxGo() };
    }

    /// <summary>
    ///     Manual building Waves
    /// </summary>
    /// <returns>Waves</returns>
    private VentilationProduct BuildWaves()
    {
        var ventilationProduct = new VentilationProductBuilder(_i18NManager).ForWaves().Build();

        return ventilationProduct;
    }

    /// <summary>
    ///     Manual building Sense
    /// </summary>
    /// <returns>Sense</returns>
    private VentilationProduct BuildSense()
    {
        var ventilationProduct = new VentilationProductBuilder(_i18NManager).ForSense().Build();

        return ventilationProduct;
    }

    /// <summary>
    ///     Manual building HealthBoxGo
    /// </summary>
    /// <returns>HealthBoxGo</returns>
    private VentilationProduct BuildHealthboxGo()
    {
        var ventilationProduct = new VentilationProductBuilder(_i18NManager).ForHealthboxGo().Build();

        return ventilationProduct;
    }
}
