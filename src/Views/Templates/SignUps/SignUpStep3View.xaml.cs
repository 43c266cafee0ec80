using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.CodeDom.Compiler;
namespace TelreRen.Views.Templates.SignUps
{
    [XamlFilePath("Views/Templates/SignUps/SignUpStep3View.xaml")]
    public partial class SignUpStep3View : StackLayout
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ImageButton showHideButton;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Helpers.ShowPasswordTriggerAction ShowPasswordTrigger;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ImageButton showHide2Button;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Helpers.ShowPasswordTriggerAction ShowPassword2Trigger;
        public SignUpStep3View()
        {
            InitializeComponent();
        }
    }
}
