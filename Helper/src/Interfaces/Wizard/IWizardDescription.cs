/*
 * Describes a wizard with an optional instance, title, cover image, type, GUID and expected
 * password.
 */
#nullable enable

using static Helper.WizardHelper;

using System;

namespace Helper.Interfaces.Wizard
{
   public interface IWizardDescription
   {
      IWizard? Wizard { get; }
      string Title { get; }
      System.Drawing.Bitmap CoverImage { get; }
      WizardTypes Type { get; }
      Guid GUID { get; }
      string ExpectedPassword { get; }
   }
}
