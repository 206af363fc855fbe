namespace Quarovan.DamEngine.Calculators.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quarovan.DamEngine.Calculators.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error converting the stability xml file to a sti file: {0}.
        /// </summary>
        internal static string DamMacroStabilityKernelWrapper_ConvertStiXmlToStiError {
            get {
                return ResourceManager.GetString("DamMacroStabilityKernelWrapper_ConvertStiXmlToStiError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot create the initial geometry file for the stability design..
        /// </summary>
        internal static string DamMacroStabilityKernelWrapper_CannotCreateInitialGeometryFile {
            get {
                return ResourceManager.GetString("DamMacroStabilityKernelWrapper_CannotCreateInitialGeometryFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Design is not supported for stability model {0}..
        /// </summary>
        internal static string DamMacroStabilityKernelWrapper_DesignNotSupportedForModel {
            get {
                return ResourceManager.GetString("DamMacroStabilityKernelWrapper_DesignNotSupportedForModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety factor achieved: {0:0.000}, required: {1:0.000}.
        /// </summary>
        internal static string FactorAchievedVsFactorRequired {
            get {
                return ResourceManager.GetString("FactorAchievedVsFactorRequired", resourceCulture);
            }
        }

        internal static string MacroStabilityKernelWrapper_NoMacroStabilityInputObjectDefined {
            get {
                return ResourceManager.GetString("MacroStabilityKernelWrapper_NoMacroStabilityInputObjectDefined", resourceCulture);
            }
        }

        internal static string MacroStabilityKernelWrapper_NoMacroStabilityOutputObjectDefined {
            get {
                return ResourceManager.GetString("MacroStabilityKernelWrapper_NoMacroStabilityOutputObjectDefined", resourceCulture);
            }
        }

        internal static string MacroStabilityKernelWrapper_NoDamInputObjectDefinedForMacroStability {
            get {
                return ResourceManager.GetString("MacroStabilityKernelWrapper_NoDamInputObjectDefinedForMacroStability", resourceCulture);
            }
        }

        internal static string MacroStabilityKernelWrapper_SoilProfile2DHasMissingLayers {
            get {
                return ResourceManager.GetString("MacroStabilityKernelWrapper_SoilProfile2DHasMissingLayers", resourceCulture);
            }
        }
    }
}
