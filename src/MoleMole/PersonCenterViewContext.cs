/*
 * Gives the person-center view its own context by passing UIType.PersonCenterView to BaseContext.
 */
namespace MoleMole {
    public class PersonCenterViewContext : BaseContext {
        public PersonCenterViewContext() : base(UIType.PersonCenterView) {
        }
    }
}
