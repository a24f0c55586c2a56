/*
 * Wraps a boolean creation outcome. The static constructor builds one shared instance with Status
 * true, exposed as CreationSuccessedResult.
 */
namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
    public class CreationResult
    {
        public static CreationResult CreationSuccessedResult;
        private bool _Status;

        static CreationResult()
        {
            var result = new CreationResult();
            result._Status = true;
            CreationSuccessedResult = result;
        }

        public bool Status { get { return _Status; } set { _Status = value; } }
    }
}
