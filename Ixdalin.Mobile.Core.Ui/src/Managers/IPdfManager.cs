/*
 * Contract for opening a PDF by URL, given a translation manager and an error callback that takes
 * two strings and two async actions.
 */
using System;
using System.Threading.Tasks;
using Ixdalin.Mobile.Core.Logic.Managers;

namespace Ixdalin.Mobile.Core.Ui.Managers
{
    public interface IPdfManager
    {
        void OpenPdf(string url, II18nManager iI18NManager, Action<string, string, Func<Task>, Func<Task>> handleErrorAction);
    }
}
