/*
 * Public contract for screen control: status is read for one screen, while movement, lock,
 * identify and my-position commands act on several screens. Movement and lock commands take List
 * and the others take IList. Positions are doubles.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	public interface IScreenService
	{
		Task<ScreenStatus> GetStatusAsync(Screen screen);
		Task<ControlResult> MoveUpAsync(List<Screen> screens);
		Task<ControlResult> MoveDownAsync(List<Screen> screens);
		Task<ControlResult> StopAsync(List<Screen> screens);
		Task<ControlResult> MoveToPositionAsync(List<Screen> screens, double position);
		Task<ControlResult> LockScreenAsync(List<Screen> screens, bool isLocked);
		Task<ControlResult> IdentifyAsync(IList<Screen> screens);
		Task<ControlResult> MoveToMyPositionAsync(IList<Screen> screens);
		Task<ControlResult> SaveMyPositionAsync(IList<Screen> screens, double position);
    }
}
