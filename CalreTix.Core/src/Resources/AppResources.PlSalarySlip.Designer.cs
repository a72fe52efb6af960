namespace CalreTix.Core.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class AppResources {
        
        public static string ResPlSalaryPL_UoP_146 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_146", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_147 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_147", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_148 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_148", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_149 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_149", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_15 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_15", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_150 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_150", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_151 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_151", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_152 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_152", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_153 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_153", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_154 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_154", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_155 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_155", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_156 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_156", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_157 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_157", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_158 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_158", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_159 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_159", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_16 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_16", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_160 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_160", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_161 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_161", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_162 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_162", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_163 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_163", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_164 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_164", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_165 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_165", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_166 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_166", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_17 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_17", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_18 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_18", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_19 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_19", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_2 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_2", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_20 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_20", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_21 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_21", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_22 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_22", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_23 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_23", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_24 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_24", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_25 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_25", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_26 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_26", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_27 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_27", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_28 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_28", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_29 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_29", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_3 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_3", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_30 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_30", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_31 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_31", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_32 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_32", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_33 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_33", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_34 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_34", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_35 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_35", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_36 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_36", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_37 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_37", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_38 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_38", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_39 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_39", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_4 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_4", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_40 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_40", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_41 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_41", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_42 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_42", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_43 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_43", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_44 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_44", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_45 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_45", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_46 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_46", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_47 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_47", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_48 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_48", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_49 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_49", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_5 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_5", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_50 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_50", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_51 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_51", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_52 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_52", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_53 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_53", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_54 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_54", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_55 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_55", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_56 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_56", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_57 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_57", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_58 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_58", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_59 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_59", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_6 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_6", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_60 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_60", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_61 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_61", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_62 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_62", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_63 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_63", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_64 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_64", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_65 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_65", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_66 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_66", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_67 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_67", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_68 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_68", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_7 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_7", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_69 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_69", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_70 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_70", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_71 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_71", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_72 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_72", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_73 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_73", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_74 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_74", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_75 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_75", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_76 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_76", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_77 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_77", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_78 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_78", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_79 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_79", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_8 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_8", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_80 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_80", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_81 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_81", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_82 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_82", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_83 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_83", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_84 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_84", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_85 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_85", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_86 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_86", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_87 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_87", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_88 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_88", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_89 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_89", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_9 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_9", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_90 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_90", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_91 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_91", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_92 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_92", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_93 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_93", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_94 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_94", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_95 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_95", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_96 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_96", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_97 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_97", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_98 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_98", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPL_UoP_99 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_99", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPOSITION {
            get {
                return ResourceManager.GetString("ResPlSalaryPOSITION", resourceCulture);
            }
        }
        
        public static string ResPlSalaryPU {
            get {
                return ResourceManager.GetString("ResPlSalaryPU", resourceCulture);
            }
        }
        
        public static string ResPlSalaryTAX_PRC {
            get {
                return ResourceManager.GetString("ResPlSalaryTAX_PRC", resourceCulture);
            }
        }
        
        public static string ResPlSalaryWORK_TIME {
            get {
                return ResourceManager.GetString("ResPlSalaryWORK_TIME", resourceCulture);
            }
        }
        
        public static string ResPlSalaryYEAR_MONTH {
            get {
                return ResourceManager.GetString("ResPlSalaryYEAR_MONTH", resourceCulture);
            }
        }
        
        public static string ResPluzSalary12012 {
            get {
                return ResourceManager.GetString("ResPluzSalary12012", resourceCulture);
            }
        }
        
        public static string ResPluzSalary12013 {
            get {
                return ResourceManager.GetString("ResPluzSalary12013", resourceCulture);
            }
        }
        
        public static string ResPluzSalary12014 {
            get {
                return ResourceManager.GetString("ResPluzSalary12014", resourceCulture);
            }
        }
        
        public static string ResPluzSalary12015 {
            get {
                return ResourceManager.GetString("ResPluzSalary12015", resourceCulture);
            }
        }
        
        public static string ResPluzSalary12016 {
            get {
                return ResourceManager.GetString("ResPluzSalary12016", resourceCulture);
            }
        }
        
        public static string ResPluzSalary12017 {
            get {
                return ResourceManager.GetString("ResPluzSalary12017", resourceCulture);
            }
        }
        
        public static string ResPluzSalary12021 {
            get {
                return ResourceManager.GetString("ResPluzSalary12021", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryCOMPANY {
            get {
                return ResourceManager.GetString("ResPluzSalaryCOMPANY", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryDATE_CONTRACT_FROM {
            get {
                return ResourceManager.GetString("ResPluzSalaryDATE_CONTRACT_FROM", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryDATE_CONTRACT_FROM2 {
            get {
                return ResourceManager.GetString("ResPluzSalaryDATE_CONTRACT_FROM2", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryDATE_CONTRACT_TO_ {
            get {
                return ResourceManager.GetString("ResPluzSalaryDATE_CONTRACT_TO ", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryEMPLOYEE {
            get {
                return ResourceManager.GetString("ResPluzSalaryEMPLOYEE", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryOCCUPATION_VALUE_ {
            get {
                return ResourceManager.GetString("ResPluzSalaryOCCUPATION_VALUE ", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPAY_NET_VALUE {
            get {
                return ResourceManager.GetString("ResPluzSalaryPAY_NET_VALUE", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_1 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_1", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_10 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_10", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_11 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_11", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_12 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_12", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_13 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_13", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_14 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_14", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_15 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_15", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_16 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_16", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_17 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_17", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_18 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_18", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_19 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_19", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_2 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_2", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_20 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_20", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_21 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_21", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_22 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_22", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_23 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_23", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_3 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_3", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_4 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_4", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_5 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_5", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_6 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_6", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_7 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_7", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_8 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_8", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryPL_UZ_9 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_9", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryRATE {
            get {
                return ResourceManager.GetString("ResPluzSalaryRATE", resourceCulture);
            }
        }
        
        public static string ResPluzSalaryTAX_PREPAYMENT {
            get {
                return ResourceManager.GetString("ResPluzSalaryTAX_PREPAYMENT", resourceCulture);
            }
        }
        
        public static string resPoland {
            get {
                return ResourceManager.GetString("resPoland", resourceCulture);
            }
        }
        
        public static string resSpain {
            get {
                return ResourceManager.GetString("resSpain", resourceCulture);
            }
        }
        
        public static string Rest {
            get {
                return ResourceManager.GetString("Rest", resourceCulture);
            }
        }
        
        public static string Resume {
            get {
                return ResourceManager.GetString("Resume", resourceCulture);
            }
        }
        
        public static string NoResume {
            get {
                return ResourceManager.GetString("NoResume", resourceCulture);
            }
        }

        public static string ReviewDocument {
            get {
                return ResourceManager.GetString("ReviewDocument", resourceCulture);
            }
        }
        
        public static string ReviewPayrollDoc {
            get {
                return ResourceManager.GetString("ReviewPayrollDoc", resourceCulture);
            }
        }
        
        public static string RootedDeviceAlert {
            get {
                return ResourceManager.GetString("RootedDeviceAlert", resourceCulture);
            }
        }
        
        public static string SalaryRange {
            get {
                return ResourceManager.GetString("SalaryRange", resourceCulture);
            }
        }
        
        public static string SalaryRangeLevels {
            get {
                return ResourceManager.GetString("SalaryRangeLevels", resourceCulture);
            }
        }
        
        public static string Salaryslips {
            get {
                return ResourceManager.GetString("Salaryslips", resourceCulture);
            }
        }
        
        public static string SaturdayShort {
            get {
                return ResourceManager.GetString("SaturdayShort", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveAndApply {
            get {
                return ResourceManager.GetString("SaveAndApply", resourceCulture);
            }
        }
        
        public static string SaveAndNext {
            get {
                return ResourceManager.GetString("SaveAndNext", resourceCulture);
            }
        }
        
        public static string Saved {
            get {
                return ResourceManager.GetString("Saved", resourceCulture);
            }
        }
        
        public static string Saved_ {
            get {
                return ResourceManager.GetString("Saved!", resourceCulture);
            }
        }
        
        public static string ScheduledHours {
            get {
                return ResourceManager.GetString("ScheduledHours", resourceCulture);
            }
        }
        
        public static string ScheduledPerMonth {
            get {
                return ResourceManager.GetString("ScheduledPerMonth", resourceCulture);
            }
        }
        
        public static string ScheduledThisMonth {
            get {
                return ResourceManager.GetString("ScheduledThisMonth", resourceCulture);
            }
        }
        
        public static string ScheduleType {
            get {
                return ResourceManager.GetString("ScheduleType", resourceCulture);
            }
        }
        
        public static string ScreenQuestionTitle {
            get {
                return ResourceManager.GetString("ScreenQuestionTitle", resourceCulture);
            }
        }
        
        public static string ScreenQuestionTitleMessage {
            get {
                return ResourceManager.GetString("ScreenQuestionTitleMessage", resourceCulture);
            }
        }
        
        public static string SearchDistance {
            get {
                return ResourceManager.GetString("SearchDistance", resourceCulture);
            }
        }
        
        public static string SearchFilterText {
            get {
                return ResourceManager.GetString("SearchFilterText", resourceCulture);
            }
        }
        
        public static string SearchJob {
            get {
                return ResourceManager.GetString("SearchJob", resourceCulture);
            }
        }
        
        public static string SearchJobDashboard {
            get {
                return ResourceManager.GetString("SearchJobDashboard", resourceCulture);
            }
        }
        
        public static string SearchJobs {
            get {
                return ResourceManager.GetString("SearchJobs", resourceCulture);
            }
        }
        
        public static string SecureStorageUnavailable {
            get {
                return ResourceManager.GetString("SecureStorageUnavailable", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectAWeek {
            get {
                return ResourceManager.GetString("SelectAWeek", resourceCulture);
            }
        }
        
        public static string SelectCountry {
            get {
                return ResourceManager.GetString("SelectCountry", resourceCulture);
            }
        }
        
        public static string SelectDates {
            get {
                return ResourceManager.GetString("SelectDates", resourceCulture);
            }
        }
        
        public static string SelectFile {
            get {
                return ResourceManager.GetString("SelectFile", resourceCulture);
            }
        }
        
        public static string SelectFile_ {
            get {
                return ResourceManager.GetString("SelectFile*", resourceCulture);
            }
        }
        
        public static string SelectMndatoryConsent {
            get {
                return ResourceManager.GetString("SelectMndatoryConsent", resourceCulture);
            }
        }
        
        public static string SelectResume {
            get {
                return ResourceManager.GetString("SelectResume", resourceCulture);
            }
        }
    }
}
