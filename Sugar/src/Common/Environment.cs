/*
 * Deployment environments, with Local at value 0 as the default.
 */
namespace Sugar.Common
{
    public enum Environment 
    {
        Local,
        Development,
        Production
    }
}
