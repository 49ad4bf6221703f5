/*
 * Handler contract with one void callback that gets only the Army, with no old or new hp value.
 */
namespace battlelogic.handler
{
    public interface OnHpChange : Handler
    {
        void onChange(Army army);
    }
}
