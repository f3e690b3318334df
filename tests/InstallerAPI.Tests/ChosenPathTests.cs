/*
 * Checks CalculateChosenPath on RelatedOperation against the chosen path, the session's initial
 * path and the detection state, each InlineData row giving those inputs and then the expected
 * path. A second test covers the two results that are not a path: null and an exception.
 */
using System;
using InstallerAPI.Enumeration;
using InstallerAPI.Extensions;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace InstallerAPI.Tests
{
    public class ChosenPathTests
    {
        /// <summary>
        /// Rows one and two show detection alone turning Install into Install or Edit; rows five to
        /// seven show Remove with a Repair choice giving Repair after an Edit session, Uninstall
        /// after an Install session, and Undefined when the product is absent.
        /// </summary>
        [Theory]
        [InlineData(RelatedOperation.Install, ChosenPath.Edit, InitialPath.Install, InstallationState.DetectedAbsent, ChosenPath.Install)]
        [InlineData(RelatedOperation.Install, ChosenPath.Edit, InitialPath.Install, InstallationState.DetectedPresent, ChosenPath.Edit)]
        [InlineData(RelatedOperation.MajorUpgrade, ChosenPath.Edit, InitialPath.Install, InstallationState.DetectedAbsent, ChosenPath.Upgrade)]
        [InlineData(RelatedOperation.MinorUpdate, ChosenPath.Repair, InitialPath.Edit, InstallationState.DetectedPresent, ChosenPath.Repair)]
        [InlineData(RelatedOperation.Remove, ChosenPath.Repair, InitialPath.Edit, InstallationState.DetectedPresent, ChosenPath.Repair)]
        [InlineData(RelatedOperation.Remove, ChosenPath.Repair, InitialPath.Install, InstallationState.DetectedPresent, ChosenPath.Uninstall)]
        [InlineData(RelatedOperation.Remove, ChosenPath.Repair, InitialPath.Edit, InstallationState.DetectedAbsent, ChosenPath.Undefined)]
        [InlineData(RelatedOperation.Downgrade, ChosenPath.Install, InitialPath.Edit, InstallationState.DetectedAbsent, ChosenPath.Edit)]
        [InlineData(RelatedOperation.Repair, ChosenPath.Install, InitialPath.Edit, InstallationState.DetectedAbsent, ChosenPath.Repair)]
        public void CalculateChosenPathFollowsTheOperation(RelatedOperation operation, ChosenPath chosen, InitialPath initial,
                                                           InstallationState state, ChosenPath expected)
        {
            Assert.Equal(expected, operation.CalculateChosenPath(chosen, initial, state));
        }

        [Fact]
        public void CalculateChosenPathGivesNothingForAPresentInstallAndThrowsForAnUnknownOperation()
        {
            // Null, not Undefined, is the expected answer for Repair with an Install choice on a
            // present Install session.
            Assert.Null(RelatedOperation.Repair.CalculateChosenPath(ChosenPath.Install, InitialPath.Install,
                                                                    InstallationState.DetectedPresent));
            // 99 is outside RelatedOperation, so an ArgumentOutOfRangeException is expected.
            Assert.Throws<ArgumentOutOfRangeException>(
                () => ((RelatedOperation)99).CalculateChosenPath(ChosenPath.Edit, InitialPath.Edit,
                                                                 InstallationState.DetectedPresent));
        }
    }
}
