/*
 * Three fixed web addresses: password reset and sign-up pages, both requesting the English
 * culture, and an FAQ page.
 */
namespace DRAVEVIO.SmartSensor.Logic.Constants
{
    public static class UrlConstants
    {
        public const string ForgotPasswordUrl = "https://www.vendor.example/User/RequestForgotPassword.aspx?culture=en-US";
        public const string SignUpUrl = "https://www.vendor.example/User/RegistrationPage.aspx?culture=en-US";
        public const string FaqUrl = "http://new.vendor.example/motors-generators/service/advanced-services/smart-sensor/faq";
    }


}
