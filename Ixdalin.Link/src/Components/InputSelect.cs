namespace Ixdalin.Link.Components;

/// <summary>
/// The form's drop-down list: the framework's InputSelect under this namespace, which the configuration form names.
/// </summary>
public class InputSelect<TValue> : Microsoft.AspNetCore.Components.Forms.InputSelect<TValue>
{
}
