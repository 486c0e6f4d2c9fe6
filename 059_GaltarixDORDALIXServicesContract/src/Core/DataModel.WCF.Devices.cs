namespace Galtarix.DORDALIX.DataModel.WCF.Devices
{
    public class ButtonConfigurationRequest
    {
    }

    public class ButtonConfigurationResponse
    {
    }

    public class ButtonOnValueChangeRequest
    {
    }

    public class DeviceConfigurationRequest
    {
    }

    public class DeviceConfigurationResponse
    {
    }

    public class DeviceSessionParameterRequest
    {
    }

    public class DeviceSessionParameterResponse
    {
    }

    public class FieldValidationRequest
    {
    }

    public class FieldValidationResponse
    {
    }
}
