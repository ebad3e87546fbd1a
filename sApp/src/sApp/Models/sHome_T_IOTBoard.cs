/*
 * Holds one board entry with its code, entity name and value, an on state, and the home, branch
 * and org ids it belongs to, as a bindable object whose changes reach a bound view through
 * BindableBase. Every setter stores the value through SetProperty and calls RaisePropertyChanged
 * only when that call returns true. The Guid? ids and IsDisplayExtra skip null assignments, so
 * they can be set or replaced but never cleared back to null.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class sHome_T_IOTBoard: BindableBase
    {
        private Guid _id;
        private string _boardCode;
        private string _boardEntityValue;
        private Guid? _idHome;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private bool? _isOn;
        private string _boardEntityName;
        public Guid Id
        {
            get => _id;
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        public string BoardCode
        {
            get => _boardCode;
            set
            {
                if (SetProperty(ref _boardCode, value))
                {
                    RaisePropertyChanged(nameof(BoardCode));
                }
            }
        }
        public string BoardEntityName
        {
            get => _boardEntityName;
            set
            {
                if (SetProperty(ref _boardEntityName, value))
                {
                    RaisePropertyChanged(nameof(BoardEntityName));
                }
            }
        }
        public string BoardEntityValue
        {
            get => _boardEntityValue;
            set
            {
                if (SetProperty(ref _boardEntityValue, value))
                {
                    RaisePropertyChanged(nameof(BoardEntityValue));
                }
            }
        }
        /// <summary>
        /// IsOn has no null guard, so it is three-state (true, false or null), and assigning null
        /// clears it.
        /// </summary>
        public bool? IsOn
        {
            get => _isOn;
            set
            {
                if (SetProperty(ref _isOn, value))
                {
                    RaisePropertyChanged(nameof(IsOn));
                }
            }
        }
        /// <summary>
        /// A null value skips the whole body, so once IdHome holds a Guid it keeps that Guid or a
        /// later non-null one; IdBranch and IdOrg below repeat this guard.
        /// </summary>
        public Guid? IdHome
        {
            get => _idHome;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idHome, value))
                    {
                        RaisePropertyChanged(nameof(IdHome));
                    }
                }
            }
        }
        public Guid? IdBranch
        {
            get => _idBranch;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idBranch, value))
                    {
                        RaisePropertyChanged(nameof(IdBranch));
                    }
                }
            }
        }
        public Guid? IdOrg
        {
            get => _idOrg;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idOrg, value))
                    {
                        RaisePropertyChanged(nameof(IdOrg));
                    }
                }
            }
        }

        /// <summary>
        /// Starts at false and its setter drops null, so IsDisplayExtra reads true or false and is
        /// never null, even though its type allows null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get => _isDisplayExtra;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _isDisplayExtra, value))
                    {
                        RaisePropertyChanged(nameof(IsDisplayExtra));
                    }
                }
            }
        }
    }
    

}
