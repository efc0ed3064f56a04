using System.Threading.Tasks;

namespace IxmeLix
{
    /// <summary>
    /// Implemented by each validation test case that TestEngine runs.
    /// </summary>
    internal interface ITestCase
    {
        void Initialize(TestEngine te);

        string GetName();

        string GetDescription();

        Task<bool> Run();
    }
}
