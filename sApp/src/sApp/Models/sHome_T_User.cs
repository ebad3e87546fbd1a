/*
 * Defines two bindable user records: User, whose id fields are all strings, and sHome_T_User,
 * which has a Guid id and Guid? links to a person, user group, branch and org. In both classes,
 * each setter stores the value through SetProperty and calls RaisePropertyChanged only when that
 * call returns true. The two classes treat null differently. The string ids of User accept null
 * and are cleared by it, while the Guid? links of sHome_T_User ignore null and keep their last
 * non-null value.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    /// <summary>
    /// Every field is a string, including Id, IdStaff and IdBranch, so no id format is enforced and
    /// any value, null included, is stored as given.
    /// </summary>
    public class User: BindableBase
    {
        private string _id;
        private string _idStaff;
        private string _userName;
        private string _password;
        private string _userGroup;
        private string _idBranch;
        public string Id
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
        public string IdStaff
        {
            get => _idStaff;
            set
            {
                if (SetProperty(ref _idStaff, value))
                {
                    RaisePropertyChanged(nameof(IdStaff));
                }
            }
        }
        public string UserName
        {
            get => _userName;
            set
            {
                if (SetProperty(ref _userName, value))
                {
                    RaisePropertyChanged(nameof(UserName));
                }
            }
        }
        /// <summary>
        /// Password is held as given in a plain string, and like the other properties its changes
        /// are raised to any listener.
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                if (SetProperty(ref _password, value))
                {
                    RaisePropertyChanged(nameof(Password));
                }
            }
        }
        public string UserGroup
        {
            get => _userGroup;
            set
            {
                if (SetProperty(ref _userGroup, value))
                {
                    RaisePropertyChanged(nameof(UserGroup));
                }
            }
        }
        /// <summary>
        /// Unlike sHome_T_User.IdBranch, this string IdBranch can be reset to null.
        /// </summary>
        public string IdBranch
        {
            get => _idBranch;
            set
            {
                if (SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged(nameof(IdBranch));
                }
            }
        }
        
        /// <summary>
        /// The parameterless constructor does nothing, so every property starts null until a setter
        /// or an object initializer fills it.
        /// </summary>
        public User()
        {

        }

    }

    /// <summary>
    /// Id is a plain Guid, so unlike the Guid? links below it can never be null.
    /// </summary>
    public class sHome_T_User : BindableBase
    {
        private Guid _id;
        private string _name;
        private string _password;
        private string _phone;
        private string _email;
        private string _userType;
        private Guid? _idPerson;
        private Guid? _idUserGroup;
        private Guid? _idBranch;
        private Guid? _idOrg;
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
        public string Name
        {
            get => _name;
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
        public string Password
        {
            get => _password;
            set
            {
                if (SetProperty(ref _password, value))
                {
                    RaisePropertyChanged(nameof(Password));
                }
            }
        }
        public string Phone
        {
            get => _phone;
            set
            {
                if (SetProperty(ref _phone, value))
                {
                    RaisePropertyChanged(nameof(Phone));
                }
            }
        }
        public string Email
        {
            get => _email;
            set
            {
                if (SetProperty(ref _email, value))
                {
                    RaisePropertyChanged(nameof(Email));
                }
            }
        }
        /// <summary>
        /// UserType is a free string; nothing in this class limits it to a fixed set of values.
        /// </summary>
        public string UserType
        {
            get => _userType;
            set
            {
                if (SetProperty(ref _userType, value))
                {
                    RaisePropertyChanged(nameof(UserType));
                }
            }
        }
        /// <summary>
        /// A null value is dropped before SetProperty runs, so IdPerson, IdUserGroup, IdBranch and
        /// IdOrg can each be replaced by another Guid; no setter here can clear them once they are
        /// set.
        /// </summary>
        public Guid? IdPerson
        {
            get => _idPerson;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idPerson, value))
                    {
                        RaisePropertyChanged(nameof(IdPerson));
                    }
                }
            }
        }
        public Guid? IdUserGroup
        {
            get => _idUserGroup;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idUserGroup, value))
                    {
                        RaisePropertyChanged(nameof(IdUserGroup));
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
    }
}
