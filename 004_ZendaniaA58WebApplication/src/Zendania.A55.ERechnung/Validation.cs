// Zendania.A55.ERechnung.Validation: the e-invoice library's validator, missing from the fragment.
// Declared here with the members Entities/Invoice.cs calls; the work is done by the e-invoice issue.
// Invoice holds a static ERechnungValidator, so its constructor must not throw.
using System;
using System.Collections.Generic;

namespace Zendania.A55.ERechnung.Validation
{
    public class ValidationError
    {
        public string Message { get; set; }

        public string Location { get; set; }
    }

    public class ValidationResult
    {
        public List<ValidationError> Errors { get; } = new List<ValidationError>();

        public bool IsValid()
        {
            throw new NotImplementedException();
        }
    }

    public class ERechnungValidator
    {
        public ValidationResult Validate(ERechnung document)
        {
            throw new NotImplementedException();
        }
    }
}
