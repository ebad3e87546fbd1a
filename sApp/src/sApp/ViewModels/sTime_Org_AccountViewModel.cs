/*
 * Exposes the signed-in staff record as ClassTeacher for binding, copied from
 * sTimeAppUserInfo.CurStaff when LoadCommand runs; the assembly attribute registers the view model
 * with DependencyService.
 */
using System;
using System.Windows.Input;
using sApp.Favorite;
using sApp.Models;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sTime_Org_AccountViewModel))]

namespace sApp.ViewModels
{
    public class sTime_Org_AccountViewModel : ViewModelBase
    {
        private sTime_V_Staff _classTeacher;

        public sTime_V_Staff ClassTeacher
        {
            get => this._classTeacher;
            set
            {
                if (SetProperty(ref this._classTeacher, value))
                    RaisePropertyChanged("ClassTeacher");
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                // A new Command is built per read; IsBusy drops a run that starts while one is in
                // progress.
                return new Command(e =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        // Copies the reference, so a later change of CurStaff to another object
                        // shows only after LoadCommand runs again.
                        this.ClassTeacher = sTimeAppUserInfo.CurStaff;
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
    }
}
