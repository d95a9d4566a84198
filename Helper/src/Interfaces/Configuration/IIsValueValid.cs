/*
 * A named validator that checks a proposed value and returns a ValidationResult.
 */
using System.ComponentModel.DataAnnotations;

namespace Helper.Interfaces.Configuration;

public interface IIsValueValid
{
    ValidationResult IsValid(object newData);

    string Name { get; }
}
