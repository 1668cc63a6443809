/*
 * Keeps a descending list of positive integers, three conversion factors and an off-time
 * threshold, read and written as text through the ConfigFile base. Loading calls setParameter for
 * each line: a lone positive number joins the list, and a key-value pair sets Def1, Def2, Def3 or
 * OffTime. The list is then sorted descending and RdlDef is recomputed as the product of the three
 * factors. The search methods rely on that order to map a value onto the nearest entry not above
 * it, and the off-time checks compare a rounded time with the threshold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
	public  class Rdl2File : ConfigFile
	{
		#region ///フィールド＆プロパティ
		private string fname = string.Empty;

        /// <summary>rdl2リスト</summary>
		private List<int> _rdl2List;

        /// <summary>Def1（ｘ方向ドットパターン表示倍率）</summary>
        private double _xgaDmdMag = 13.68;

        /// <summary>Def2（測長機色表示倍率）</summary>
        private double _lengMag = 1.68;

        /// <summary>Def3（DMD写像サイズ256x3本）</summary>
        private int _mode256x3 = 256;

        /// <summary>OFF時間</summary>
		private int _offTime = 15;

        /// <summary>現在検索で使ってるインデックス</summary>
        private int _currentIdx = 0;

        /// <summary>
        /// RDL2のデフォルト値
        /// </summary>
        public double RdlDef = 0;
        public bool IsEDiSeries = false;
        #endregion

        #region ///コンストラクタ・デストラクタ
        public Rdl2File()
		{
			_rdl2List = new List<int>();
			// initialize clears the list, so the default list has to be added after it; the other
			// order would leave the list empty.
			initialize();
            SetDefaultRdl2List();
        }

        public Rdl2File(Rdl2File src)
            : this()
        {
            CopyFrom(src);
        }

		public Rdl2File(string fname)
            : this()
		{
			try
			{
				// Any exception from Load leaves the constructor, so no instance is produced.
				Load(fname);
			}
			catch (Exception e)
			{
				throw e;
			}
        }
        #endregion

        #region ///基本メソッド

		/// <summary>
		/// パラメータやリストを初期化する。
		/// </summary>
		protected override void initialize()
		{
			Clear();
            _xgaDmdMag = 13.68;
            _lengMag = 1.68;
            _mode256x3 = 256;
            _offTime = 15;
            calcRdlDef();
		}

        private void calcRdlDef()
        {
            // With the defaults, 13.68 * 1.68 * 256 = 5883.4944.
            RdlDef = _xgaDmdMag * _lengMag * _mode256x3;
        }

		/// <summary>
		/// リストを初期化する。
		/// </summary>
		public void Clear()
		{
			_rdl2List.Clear();
		}

        // rdl2ファイルを読み込み、パラメータがある場合は必要なプロパティに登録する。

        public override void Load(string path)
        {
            try
            {
                // fname is emptied first and set only after loading and sorting succeed, so it
                // stays empty after a failed load.
                fname = string.Empty;
                base.Load(path);
                // Sorting restores descending order, which the search methods need, whatever order
                // the file lists the numbers in.
                sortList();
                fname = path;
                calcRdlDef();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

		public override void Save(string path)
		{
			try
			{
				base.Save(path);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

        // ファイルを1行読んで、argsが返ってきたらパラメータへの登録する。
        protected override void setParameter(List<string> args)
        {
            if (args == null) return;
            int num = args.Count;
            if (num <= 0) return;

            // 数字のみの場合は、RDL２のリストと見なす
            if (num == 1)
            {
                try
                {
                    // A lone item that is not a positive integer is dropped: zero and negatives by
                    // the check, and errors from getInteger by the empty catch.
                    int readInt = base.getInteger(args, 0);
                    if (readInt > 0)
                    {
                        Add(readInt);
                    }
                }
                catch (Exception)
                {
                }
            }
            // 文字列１個＋パラメータ の場合は、変換用パラメータと見なす
            else if (num == 2)
            {
                // Keys go through CompareString.Lower; unknown keys and lines of three or more
                // items change nothing.
                if (CompareString.Lower(args[0], "def1"))
                {
                    _xgaDmdMag = base.getDouble(args, 1);
                }
                else if (CompareString.Lower(args[0], "def2"))
                {
                    _lengMag = base.getDouble(args, 1);
                }
                else if (CompareString.Lower(args[0], "def3"))
                {
                    _mode256x3 = base.getInteger(args, 1);
                }
                if (CompareString.Lower(args[0], "OffTime"))
                {
                    _offTime = base.getInteger(args, 1);
                }
            }
            // それ以外は無視
            else
            {
            }
            return;
        }

		// ファイルに各パラメータを数値で出力
		protected override void storeParameters(StreamWriter writer)
		{
			if (writer == null) throw new NullReferenceException("Rdl2File.storeParameters() writer is null");
            // The list is written one number per line, followed by the factors as key=value lines.
            // Def1 and Def2 are fixed to six decimals, for example 13.680000.
            writer.WriteLine("# " + StampTools.TimeNowStamp());
            writer.WriteLine("#");
			for (int i = 0; i < _rdl2List.Count; i++)
			{
				writer.WriteLine(_rdl2List[i]);
			}
            writer.WriteLine("#");
            writer.WriteLine("Def1=" +_xgaDmdMag.ToString("0.000000"));
            writer.WriteLine("Def2=" +_lengMag.ToString("0.000000"));
            writer.WriteLine("Def3=" +_mode256x3);
            writer.WriteLine("OffTime=" + _offTime);
		}

        #endregion

        #region ///RDL2リストに対するメソッド
        public bool ValueExists(int v)
		{
			return _rdl2List.Contains(v);
		}

		/// <summary>
		/// 値を追加
		/// </summary>
		/// <param name="value">追加する値</param>
		public void Add(int value)
		{
			try
			{
				// Duplicates are skipped, so each value appears once. Add does not sort, which is
				// why Load and SetDefaultRdl2List call sortList afterwards.
				if (ValueExists(value)) return;//既存の値なら無視する。
				_rdl2List.Add(value);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

        /// <summary>
        /// デフォルトのRDL2リストを取得する。
        /// </summary>
        public void SetDefaultRdl2List()
        {
            // 反比例の関係(パターンリスト→ミラー駆動量)で唯一の解が存在するように1.01～1.06となるよう配置する。
            // 副尺の刻みに合わせて整理した。
			Clear();
			Add(472);//1.0752古いファイル
			Add(444);//1.0646 IDW
			Add(420);//1.0547
			Add(404);//1.0452
			Add(373);//1.0270 古いファイル
			Add(362);//1.0169
			Add(347);//1.0096
			Add(327);//1.0004 IDW
			Add(314);//1.0009
			Add(296);//1.0006
			Add(283);//1.0028
			Add(271);//1.0059
			Add(237);//1.0088 古いファイル
			Add(229);//1.0026 IDW
			Add(218);//1.0042
			Add(208);//1.0028
			Add(198);//1.0051
			Add(187);//1.0065
			Add(178);//1.0028
			Add(166);//1.0088
			Add(157);//1.0062
			Add(151);//1.0081
			Add(145);//1.0124
			Add(137);//1.0124
			Add(121);//1.0238 古いファイル
			Add(115);//1.0217
			Add(111);//1.0107
			Add(106);//1.0048
			Add(100);//1.0067
			Add(94);//1.0135
            // The values above are already in descending order; the sort keeps that rule if
            // entries are added out of order.
            sortList();
        }

        /// 降順に並び替える
        private void sortList()
        {
            _rdl2List.Sort(compDescent);
        }
        /// <summary>
        /// Reverses the usual comparison so List.Sort puts the largest first; compDescent(472, 444)
        /// returns -1, placing 472 ahead.
        /// </summary>
        private int compDescent(int a, int b)
        {
            if (a > b)
            {
                return -1;
            }
            else if (a < b)
            {
                return 1;
            }
            return 0;
        }
        #endregion

        #region ///データ変換メソッド

        public void CopyFrom(Rdl2File src)
        {
            if (src == null) return;
            if (object.ReferenceEquals(src, this)) return;
            _currentIdx = src._currentIdx;
            _lengMag = src._lengMag;
            _mode256x3 = src._mode256x3;
            _xgaDmdMag = src._xgaDmdMag;
            _offTime = src._offTime;

            calcRdlDef();

		    // The list is replaced, not merged, and keeps the source's order.
		    _rdl2List.Clear();
			if (src._rdl2List.Count > 0)
			{
			    _rdl2List.AddRange(src._rdl2List);
			}

        }

        /// <summary>
        /// 近似rdlにそって返す。
        /// </summary>
        public int SearchRDL2(int rdl1)
        {
                _currentIdx = -1;
                // Assumes descending order. The input maps to the next smaller or equal entry:
                // with 472, 444, 420, an input of 430 gives 420. Inputs above the first entry give
                // the last entry, inputs below the last give 0 (no pattern), and an empty list
                // throws.
                for (int i = 0; i < _rdl2List.Count - 1; i++)
                {
                    if (rdl1 == _rdl2List[i])
                    {
                        _currentIdx = i;
                        return (_rdl2List[i]);
                    }
                    else if (rdl1 < _rdl2List[i] && rdl1 >= _rdl2List[i + 1])
                    {
                        _currentIdx = i + 1;
                        return _rdl2List[i + 1];
                    }
                }
                // Reached when no neighbouring pair brackets the input, which includes every input
                // when the list has one entry. _currentIdx stays -1 on both returns here.
                if (rdl1 < _rdl2List[_rdl2List.Count - 1]) return 0;
                return(_rdl2List[_rdl2List.Count-1]);
        }
        /// <summary>
        /// 近似rdlにそって返す。
        /// </summary>
        public int SearchRDL2ForEDi(int rdl1)
        {
            // Gives the same results as SearchRDL2. With the default list, 95 falls between 100
            // and 94 and returns 94 with _currentIdx 29, while 90 returns 0.
            _currentIdx = -1;
            for (int i = 0; i < _rdl2List.Count - 1; i++)
            {
                if (rdl1 == _rdl2List[i])
                {
                    _currentIdx = i;
                    return (_rdl2List[i]);
                }
                else if (rdl1 < _rdl2List[i] && rdl1 >= _rdl2List[i + 1])
                {
                    _currentIdx = i + 1;
                    return _rdl2List[i + 1];
                }
            }
            if (rdl1 < _rdl2List[_rdl2List.Count - 1]) return 0;
            return (_rdl2List[_rdl2List.Count - 1]);
        }

        public bool CheckOffTime(double offt)
        {
            // Rounds half up before comparing. With the default 15, 14.5 becomes 15 and passes,
            // while 14.4 becomes 14 and fails.
            int a = (int)(offt + 0.5);
            return (a >= _offTime);
        }
        public bool CheckOffTimeForEDi(double offt)
        {
            // Requires a rounded time strictly above the threshold. With 15, 15.4 rounds to 15 and
            // fails, while 15.5 rounds to 16 and passes.
            int a = (int)(offt + 0.5);
            return (a > _offTime);
        }
        // リストに追加された最後のRDL2を返す
        public int GetLastRDL2()
        {
            // Returns the final entry of the descending list, which is the smallest value rather
            // than the most recently added one. An empty list throws.
            return (_rdl2List[_rdl2List.Count-1]);
        }

        /// 倍率１
        public double Def1
        {
            get
            {
                return _xgaDmdMag;
            }
        }
        /// 倍率２
        public double Def2
        {
            get
            {
                return _lengMag;
            }
        }
        /// 倍率３
        public double Def3
        {
            get
            {
                // Stored as int but returned as double.
                return _mode256x3;
            }
        }

        #endregion
    }
}
