/*
 * View item for one user in a list. It can be built from a ShortUser or a ConversationMember, or
 * filled through Init from a UserView or a ConversationProfile. Three of these paths set
 * OwnProfile by comparing the id with the current profile resolved from IProfileService.
 * Init(ConversationProfile) keeps the existing value. OwnProfile and Line2 feed UserComparer's
 * ordering and the FullName texts. NeedUpdate and Equals support the ranged-collection base when
 * refreshing items. Only IsSelected raises change notification; the other properties are plain
 * auto-properties.
 */
using VALBETRA.Core.Resources;
using MvvmCross;

namespace VALBETRA.Core.Units.Users.Models.POCO
{
    public class UserPOCO : Common.Models.RangedCollectionPOCO<UserView>
    {
        private bool _isSelected;

        /// <summary>
        /// Leaves every field at its default, so OwnProfile stays false until Init(UserView) sets
        /// it.
        /// </summary>
        public UserPOCO()
        {

        }

        /// <summary>
        /// Из ShortUsers
        /// </summary>
        /// <param name="user"></param>
        public UserPOCO(ShortUser user)
        {
            // PaternalName stays null on this path, and the server's UserLine becomes Line2.
            Id = user.Id;
            FirstName = user.FirstName;
            LastName = user.LastName;
            AvatarLink = user.AvatarLink;
            PhotoUrl = user.AvatarLink;
            Line2 = user.UserLine;
            OwnProfile = Id == Mvx.IoCProvider.Resolve<
                    ProfileInformation.Interfaces.IProfileService>().Profile?.Id;
        }

        /// <summary>
        /// Из ConversationMember
        /// </summary>
        /// <param name="user"></param>
        public UserPOCO(Messenger.DTO.ConversationMember user)
        {
            // A conversation member's UserId becomes Id; PaternalName is not set here either.
            Id = user.UserId;
            FirstName = user.FirstName;
            LastName = user.LastName;
            AvatarLink = user.AvatarLink;
            PhotoUrl = user.AvatarLink;
            //Сверяем с собственным профилем
            OwnProfile = Id == Mvx.IoCProvider.Resolve<
                    ProfileInformation.Interfaces.IProfileService>().Profile?.Id;
            Line2 = user.Line2;
        }

        /// <summary>
        /// Sealed so the assignments in the constructors cannot reach a further override.
        /// </summary>
        public sealed override string Id { get; set; }

        /// <summary>
        /// Refreshes every display field from the view and recomputes OwnProfile against the
        /// current profile.
        /// </summary>
        public override void Init(UserView t)
        {
            Id = t.Id;
            LastName = t.LastName;
            FirstName = t.FirstName;
            PaternalName = t.PaternalName;
            AvatarLink = t.AvatarLink;
            PhotoUrl = t.AvatarLink;
            Line2 = t.Line2;
            //Сверяем с собственным профилем
            OwnProfile = t.Id == Mvx.IoCProvider.Resolve<
                    ProfileInformation.Interfaces.IProfileService>().Profile?.Id;

        }

        /// <summary>
        /// A null profile is ignored. OwnProfile is not recomputed here, so it keeps whatever value
        /// it had.
        /// </summary>
        public void Init(Messenger.Models.ConversationProfile t)
        {
            if (t == null)
            {
                return;
            }
            Id = t.Id;
            LastName = t.Lastname;
            FirstName = t.Firstname;
            PaternalName = t.PaternalName;
            AvatarLink = t.Photo;
            PhotoUrl = t.Photo;
            Line2 = t.Line2;
        }

        /// <summary>
        /// Id and OwnProfile are not compared, and PhotoUrl needs no check of its own because it
        /// mirrors AvatarLink. For example, a view whose Line2 changed from "3" to "4" returns
        /// true.
        /// </summary>
        public override bool NeedUpdate(UserView t)
        {
            return AvatarLink != t.AvatarLink ||
                   LastName != t.LastName ||
                   FirstName != t.FirstName
                   || PaternalName != t.PaternalName
                   || Line2 != t.Line2;
        }

        /// <summary>
        /// Identity is the id alone, so a view with the same id but new names counts as equal;
        /// NeedUpdate then decides whether the item is refreshed.
        /// </summary>
        public override bool Equals(UserView t)
        {
            return t.Id == Id;
        }

        /// <summary>
        /// Для сортировки - показывает информацию помогающую синтезировать круг к которому относится пользователей
        /// </summary>
        public string? Line2 { get; set; }

        /// <summary>
        /// Полное имя (Имя Фамилия)
        /// </summary>
        public string FullName
        {
            // With FirstName "F" and LastName "L" this gives "F L". For the own profile it gives
            // the translated YouString followed by " (F L)".
            get
            {
                if (!OwnProfile)
                {
                    return FirstName + " " + LastName;
                }
                //Для собственного профиля добавляем Вы в скобках
                return Translator.GetText("YouString") + " " + "(" + FirstName + " " + LastName + ")";
            }
        }

        /// <summary>
        /// Полное имя (Фамилия Имя)
        /// </summary>
        public string FullNameInvert
        {
            // Same as FullName with the order reversed: "L F", or YouString plus " (L F)".
            get
            {
                if (!OwnProfile)
                {
                    return LastName + " " + FirstName;
                }
                //Для собственного профиля добавляем Вы в скобках
                return Translator.GetText("YouString") + " " + "(" + LastName + " " + FirstName + ")";
            }
        }

        /// <summary>
        /// Every initializer above fills this with the same value as AvatarLink.
        /// </summary>
        public string? PhotoUrl { get; set; }
        public string? LastName { get; set; }
        public string? FirstName { get; set; }
        public string? PaternalName { get; set; }
        public string? AvatarLink { get; set; }
        /// <summary>
        /// Read by UserComparer to put the own profile first and by FullName to add the YouString
        /// text.
        /// </summary>
        public bool OwnProfile { get; set; }
        /// <summary>
        /// SetProperty raises a change notification only when the value actually changes.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);

        }
    }
}
