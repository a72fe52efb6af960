namespace CalreTix.Core.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class AppResources_en {

        internal static string ResPlSalaryPL_UoP_100 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_100", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_101 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_101", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_102 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_102", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_103 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_103", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_104 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_104", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_105 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_105", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_106 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_106", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_107 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_107", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_108 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_108", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_109 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_109", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_11 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_11", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_110 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_110", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_111 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_111", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_112 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_112", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_113 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_113", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_114 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_114", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_115 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_115", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_116 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_116", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_117 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_117", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_118 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_118", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_119 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_119", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_12 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_12", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_120 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_120", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_121 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_121", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_122 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_122", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_123 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_123", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_124 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_124", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_125 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_125", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_126 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_126", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_127 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_127", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_128 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_128", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_129 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_129", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_13 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_13", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_130 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_130", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_131 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_131", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_132 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_132", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_133 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_133", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_134 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_134", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_135 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_135", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_136 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_136", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_137 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_137", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_138 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_138", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_139 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_139", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_14 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_14", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_140 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_140", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_141 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_141", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_142 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_142", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_143 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_143", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_144 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_144", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_145 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_145", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_146 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_146", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_147 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_147", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_148 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_148", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_149 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_149", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_15 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_15", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_150 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_150", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_151 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_151", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_152 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_152", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_153 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_153", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_154 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_154", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_155 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_155", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_156 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_156", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_157 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_157", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_158 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_158", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_159 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_159", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_16 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_16", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_160 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_160", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_161 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_161", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_162 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_162", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_163 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_163", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_164 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_164", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_165 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_165", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_166 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_166", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_167 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_167", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_168 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_168", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_169 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_169", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_17 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_17", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_170 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_170", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_171 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_171", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_172 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_172", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_173 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_173", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_174 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_174", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_175 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_175", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_176 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_176", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_177 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_177", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_178 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_178", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_179 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_179", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_18 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_18", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_180 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_180", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_181 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_181", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_182 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_182", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_183 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_183", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_184 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_184", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_185 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_185", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_186 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_186", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_187 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_187", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_188 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_188", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_189 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_189", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_19 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_19", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_190 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_190", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_191 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_191", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_192 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_192", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_193 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_193", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_194 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_194", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_195 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_195", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_196 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_196", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_197 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_197", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_198 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_198", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_199 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_199", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_2 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_2", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_20 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_20", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_21 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_21", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_22 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_22", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_23 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_23", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_24 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_24", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_25 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_25", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_26 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_26", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_27 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_27", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_28 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_28", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_29 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_29", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_3 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_3", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_30 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_30", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_31 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_31", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_32 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_32", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_33 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_33", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_34 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_34", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_35 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_35", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_36 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_36", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_37 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_37", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_38 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_38", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_39 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_39", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_4 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_4", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_40 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_40", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_41 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_41", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_42 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_42", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_43 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_43", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_44 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_44", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_45 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_45", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_46 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_46", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_47 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_47", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_48 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_48", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_49 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_49", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_5 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_5", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_50 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_50", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_51 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_51", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_52 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_52", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_53 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_53", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_54 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_54", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_55 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_55", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_56 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_56", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_57 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_57", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_58 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_58", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_59 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_59", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_6 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_6", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_60 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_60", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_61 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_61", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_62 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_62", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_63 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_63", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_64 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_64", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_65 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_65", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_66 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_66", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_67 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_67", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_68 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_68", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_69 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_69", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_7 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_7", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_70 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_70", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_71 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_71", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_72 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_72", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_73 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_73", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_74 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_74", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_75 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_75", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_76 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_76", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_77 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_77", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_78 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_78", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_79 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_79", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_8 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_8", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_80 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_80", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_81 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_81", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_82 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_82", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_83 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_83", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_84 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_84", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_85 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_85", resourceCulture);
            }
        }
    }
}
