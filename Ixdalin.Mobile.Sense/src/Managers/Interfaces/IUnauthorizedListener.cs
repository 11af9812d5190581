namespace Ixdalin.Mobile.Sense.Managers.Interfaces;

/// <summary>
/// Signs the user out and returns to onboarding when a request comes back unauthorized. It works
/// through its subscription, so resolving it once is enough to switch it on.
/// </summary>
public interface IUnauthorizedListener
{
}
