/*
 * Holds three integer step values for binding. Each starts at 0 and raises RaisePropertyChanged
 * only when SetProperty reports a change, and nothing here limits their range.
 */
using System;
using Xamarin.Essentials;

namespace sApp.Models
{
    /// <summary>
    /// Model Object for Step Cart
    /// </summary>
    public class JalmeBex_T_StepStatus : Mvvm.BindableBase
    {
        public int StepA { get { return _stepA; } set { if (SetProperty(ref _stepA, value)) RaisePropertyChanged("StepA"); } }
        public int StepB { get { return _stepB; } set { if (SetProperty(ref _stepB, value)) RaisePropertyChanged("StepB"); } }
        public int StepC { get { return _stepC; } set { if (SetProperty(ref _stepC, value)) RaisePropertyChanged("StepC"); } }

        private int _stepA;
        private int _stepB;
        private int _stepC;
    }
}
