// Stand-in for the AJAX Control Toolkit's masked-input validator: the value must be a time of day.
using System;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class MaskedEditValidator : BaseValidator
    {
        public string ControlExtender { get; set; }

        protected override bool EvaluateIsValid()
        {
            string value = GetControlValidationValue(ControlToValidate);
            DateTime time;
            return string.IsNullOrEmpty(value) || DateTime.TryParse(value, out time);
        }
    }
}
