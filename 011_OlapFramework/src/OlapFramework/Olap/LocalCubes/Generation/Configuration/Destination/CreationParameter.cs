/*
 * Carries the security role string and effective user name that GenerationAction passes to Create.
 * Both stay null when no access info was supplied.
 */
namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
    public class CreationParameter
    {
        private string _EffectiveUserName;
        private string _SecurityRoles;

        /// <summary>
        /// Логин пользователя, юзером котрого будет выполняться операция
        /// </summary>
        public string EffectiveUserName { get { return _EffectiveUserName; } set { _EffectiveUserName = value; } }

        public string SecurityRoles { get { return _SecurityRoles; } set { _SecurityRoles = value; } }
    }
}
