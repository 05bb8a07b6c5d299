// Stand-in for WPF's PresentationFramework: only the base class App derives from, so App and its
// static members load under Mono.
namespace System.Windows
{
    public class Application
    {
    }
}
