/*
 * Maps the related-bundle operation reported by the Burn engine, together with the path the user
 * chose, the path the session started in and the detection state, to the path to act on. A null
 * result means nothing needs to be done. Anything not detected as present falls back to the path
 * the operation implies.
 */
using System;
using InstallerAPI.Enumeration;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace InstallerAPI.Extensions
{
    public static class ChosenPathExtensions
    {
        public static ChosenPath? CalculateChosenPath(this RelatedOperation operation, ChosenPath chosenPath, InitialPath initialPath, InstallationState state)
        {
            // Already present, started as an install and chose install again: returns null, so no
            // action is taken.
            if (state == InstallationState.DetectedPresent && (initialPath == InitialPath.Install && chosenPath == ChosenPath.Install))
            {
                return null;
            }

            switch (operation)
            {
                case RelatedOperation.None:
                case RelatedOperation.Install:
                    // Example: operation Install, state not present, user chose Edit gives
                    // Install; the same call with DetectedPresent gives Edit.
                    return state == InstallationState.DetectedPresent ? chosenPath : ChosenPath.Install;

                case RelatedOperation.MinorUpdate:
                case RelatedOperation.MajorUpgrade:
                    // Updates keep the user's choice only when the product is detected as present;
                    // otherwise the path becomes Upgrade.
                    return state == InstallationState.DetectedPresent ? chosenPath : ChosenPath.Upgrade;

                case RelatedOperation.Remove:
                    // For Remove, the user's choice is kept only when the session started in Edit;
                    // from any other start path it becomes Uninstall.
                    var effectiveChosenPath = initialPath == InitialPath.Edit
                                                  ? chosenPath
                                                  : ChosenPath.Uninstall;
                    // When the product is not present, Remove gives Undefined no matter what the
                    // user chose.
                    return state == InstallationState.DetectedPresent ? effectiveChosenPath : ChosenPath.Undefined;

                // Downgrade and Repair ignore every other argument.
                case RelatedOperation.Downgrade:
                    return ChosenPath.Edit;
                case RelatedOperation.Repair:
                    return ChosenPath.Repair;
                default:
                    // Any operation value not listed here throws instead of returning a path.
                    throw new ArgumentOutOfRangeException(nameof(operation), operation, null);
            }
        }
    }
}
