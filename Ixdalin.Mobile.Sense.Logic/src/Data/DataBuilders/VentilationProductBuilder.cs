/*
 * Builds a VentilationProduct for a single device type. The constructor starts with the Waves
 * values. ForWaves, ForSense or ForHealthboxGo then overwrites the image, the translated
 * upper-cased name and the device type, and Build returns the result.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Models;

namespace Ixdalin.Mobile.Sense.Logic.Data.DataBuilders;

internal class VentilationProductBuilder
{
    private readonly II18nManager _i18NManager;

    private readonly VentilationProduct _builderObject;

    public VentilationProductBuilder(II18nManager i18NManager)
    {
        _i18NManager = i18NManager;
        // Id is a fresh Guid for each builder and the For methods leave it unchanged, so each
        // built product has its own Id.
        _builderObject = new VentilationProduct
        {
            Id = Guid.NewGuid(),
            ImageUrl = "img_device_waves",
            Name = _i18NManager.Translate("product_waves").ToUpper(),
            DeviceType = DeviceType.Waves
        };
    }

    public VentilationProductBuilder ForWaves()
    {
        _builderObject.ImageUrl = "img_device_waves";
        _builderObject.Name = _i18NManager.Translate("product_waves").ToUpper();
        _builderObject.DeviceType = DeviceType.Waves;
        return this;
    }

    public VentilationProductBuilder ForSense()
    {
        _builderObject.ImageUrl = "img_device_sense";
        _builderObject.Name = _i18NManager.Translate("product_sense").ToUpper();
        _builderObject.DeviceType = DeviceType.Sense;
        return this;
    }

    public VentilationProductBuilder ForHealthboxGo()
    {
        _builderObject.ImageUrl = "img_device_hbgo";
        _builderObject.Name = _i18NManager.Translate("product_hbgo").ToUpper();
        _builderObject.DeviceType = DeviceType.HealthBoxGo;
        return this;
    }

    /// <summary>
    /// Returns the object the builder holds, so calling a For method after Build changes the
    /// product already returned.
    /// </summary>
    public VentilationProduct Build()
    {
        return _builderObject;
    }
}
