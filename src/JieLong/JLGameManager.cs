/*
 * Runs one round of an idiom-chain puzzle. StartGame loads the target idiom and up to three idioms
 * before it from JSON files in streaming assets. It shows the earlier idioms, plus the target's
 * first character followed by question marks, and builds one result slot per character and 24
 * sorted character tiles. Tiles report picks through OnSelectWord, and slots raise the static
 * SetFill and ClearResult events. After each placement Examine compares the filled slots with the
 * answer. wordOptionIndexInResult is the shared state that ties each slot to the tile it consumed,
 * so clears and hints can return tiles.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Utils;
using TeltaNix.Manager;
using TeltaNix.Quiz;
using TeltaNix.Currency;

namespace TeltaNix.JieLong
{
    public class JLGameManager : GameManager, IWordOption
    {
        public Text questionText;
        public GameObject explain;
        public Text explainText;
        public Transform answerWordResults;
        public Transform answerWordOptions;
        public GameObject wordResultPrefab;
        public GameObject wordOptionPrefab;
        public Animator buttonAnimator;
        public AudioClip rightAudio;
        public AudioClip wrongAudio;

        /// <summary>
        /// Currency cost of the explanation. OnHintClicked charges hintWordPrice for each revealed
        /// character.
        /// </summary>
        public int showExplainPrice = 5;
        public int hintWordPrice = 10;

        /// <summary>
        /// Title of the current idiom. It is reset to empty before loading, and LoadQuiz polls it
        /// to learn when LoadCurrentChengYu has finished.
        /// </summary>
        private string answerText;
        /// <summary>
        /// Per slot, the index of the tile placed there, or -1 once that slot is cleared. A new
        /// array starts at 0 for every entry, not -1.
        /// </summary>
        private int[] wordOptionIndexInResult;
        /// <summary>
        /// Slot picked through SetFill to receive the next tile, or -1 when none is picked;
        /// OnSelectWord then falls back to the first empty slot.
        /// </summary>
        private int wordResultFillIndex;

        private ChengYu currentChengYu;

        private List<WordResultController> wordResultControllers = new List<WordResultController>();
        private List<WordOptionController> wordOptionControllers = new List<WordOptionController>();
        private List<ChoiceController> choiceControllers = new List<ChoiceController>();

        /// <summary>
        /// Position of the target idiom within the played stage's id list; LoadHistory uses the
        /// three positions before it.
        /// </summary>
        private int quizIndex;

        /// <summary>
        /// Pool of single characters from which distractor tiles are drawn one character at a time.
        /// </summary>
        private const string storage = "一乙二十丁厂七卜人入八九几儿了力乃刀又三于干亏士工土才寸下大丈与万上小口巾山千乞川亿个勺久凡及夕丸么广亡门义之尸弓己已子卫也女飞刃习叉马乡丰王井开夫天无元专云扎艺木五支厅不太犬区历尤友匹车巨牙屯比互切瓦止少日中冈贝内水见午牛手毛气升长仁什片仆化仇币仍仅斤爪反介父从今凶分乏公仓月氏勿欠风丹匀乌凤勾文六方火为斗忆订计户认心尺引丑巴孔队办以允予劝双书幻玉刊示末未击打巧正扑扒功扔去甘世古节本术可丙左厉右石布龙平灭轧东卡北占业旧帅归且旦目叶甲申叮电号田由史只央兄叼叫另叨叹四生失禾丘付仗代仙们仪白仔他斥瓜乎丛令用甩印乐句匆册犯外处冬鸟务包饥主市立闪兰半汁汇头汉宁穴它讨写让礼训必议讯记永司尼民出辽奶奴加召皮边发孕圣对台矛纠母幼丝式刑动扛寺吉扣考托老执巩圾扩扫地扬场耳共芒亚芝朽朴机权过臣再协西压厌在有百存而页匠夸夺灰达列死成夹轨邪划迈毕至此贞师尘尖劣光当早吐吓虫曲团同吊吃因吸吗屿帆岁回岂刚则肉网年朱先丢舌竹迁乔伟传乒乓休伍伏优伐延件任伤价份华仰仿伙伪自血向似后行舟全会杀合兆企众爷伞创肌朵杂危旬旨负各名多争色壮冲冰庄庆亦刘齐交次衣产决充妄闭问闯羊并关米灯州汗污江池汤忙兴宇守宅字安讲军许论农讽设访寻那迅尽导异孙阵阳收阶阴防奸如妇好她妈戏羽观欢买红纤级约纪驰巡寿弄麦形进戒吞远违运扶抚坛技坏扰拒找批扯址走抄坝贡攻赤折抓扮抢孝均抛投坟抗坑坊抖护壳志扭块声把报却劫芽花芹芬苍芳严芦劳克苏杆杠杜材村杏极李杨求更束豆两丽医辰励否还歼来连步坚旱盯呈时吴助县里呆园旷围呀吨足邮男困吵串员听吩吹呜吧吼别岗帐财针钉告我乱利秃秀私每兵估体何但伸作伯伶佣低你住位伴身皂佛近彻役返余希坐谷妥含邻岔肝肚肠龟免狂犹角删条卵岛迎饭饮系言冻状亩况床库疗应冷这序辛弃冶忘闲间闷判灶灿弟汪沙汽沃泛沟没沈沉怀忧快完宋宏牢究穷灾良证启评补初社识诉诊词译君灵即层尿尾迟局改张忌际陆阿陈阻附妙妖妨努忍劲鸡驱纯纱纳纲驳纵纷纸纹纺驴纽奉玩环武青责现表规抹拢拔拣担坦押抽拐拖拍者顶拆拥抵拘势抱垃拉拦拌幸招坡披拨择抬其取苦若茂苹苗英范直茄茎茅林枝杯柜析板松枪构杰述枕丧或画卧事刺枣雨卖矿码厕奔奇奋态欧垄妻轰顷转斩轮软到非叔肯齿些虎虏肾贤尚旺具果味昆国昌畅明易昂典固忠咐呼鸣咏呢岸岩帖罗帜岭凯败贩购图钓制知垂牧物乖刮秆和季委佳侍供使例版侄侦侧凭侨佩货依的迫质欣征往爬彼径所舍金命斧爸采受乳贪念贫肤肺肢肿胀朋股肥服胁周昏鱼兔狐忽狗备饰饱饲变京享店夜庙府底剂郊废净盲放刻育闸闹郑券卷单炒炊炕炎炉沫浅法泄河沾泪油泊沿泡注泻泳泥沸波泼泽治怖性怕怜怪学宝宗定宜审宙官空帘实试郎诗肩房诚衬衫视话诞询该详建肃录隶居届刷屈弦承孟孤陕降限妹姑姐姓始驾参艰线练组细驶织终驻驼绍经贯奏春帮珍玻毒型挂封持项垮挎城挠政赴赵挡挺括拴拾挑指垫挣挤拼挖按挥挪某甚革荐巷带草茧茶荒茫荡荣故胡南药标枯柄栋相查柏柳柱柿栏树要咸威歪研砖厘厚砌砍面耐耍牵残殃轻鸦皆背战点临览竖省削尝是盼眨哄显哑冒映星昨畏趴胃贵界虹虾蚁思蚂虽品咽骂哗咱响哈咬咳哪炭峡罚贱贴骨钞钟钢钥钩卸缸拜看矩怎牲选适秒香种秋科重复竿段便俩贷顺修保促侮俭俗俘信皇泉鬼侵追俊盾待律很须叙剑逃食盆胆胜胞胖脉勉狭狮独狡狱狠贸怨急饶蚀饺饼弯将奖哀亭亮度迹庭疮疯疫疤姿亲音帝施闻阀阁差养美姜叛送类迷前首逆总炼炸炮烂剃洁洪洒浇浊洞测洗活派洽染济洋洲浑浓津恒恢恰恼恨举觉宣室宫宪突穿窃客冠语扁袄祖神祝误诱说诵垦退既屋昼费陡眉孩除险院娃姥姨姻娇怒架贺盈勇怠柔垒绑绒结绕骄绘给络骆绝绞统耕耗艳泰珠班素蚕顽盏匪捞栽捕振载赶起盐捎捏埋捉捆捐损都哲逝捡换挽热恐壶挨耻耽恭莲莫荷获晋恶真框桂档桐株桥桃格校核样根索哥速逗栗配翅辱唇夏础破原套逐烈殊顾轿较顿毙致柴桌虑监紧党晒眠晓鸭晃晌晕蚊哨哭恩唤啊唉罢峰圆贼贿钱钳钻铁铃铅缺氧特牺造乘敌秤租积秧秩称秘透笔笑笋债借值倚倾倒倘俱倡候俯倍倦健臭射躬息徒徐舰舱般航途拿爹爱颂翁脆脂胸胳脏胶脑狸狼逢留皱饿恋桨浆衰高席准座脊症病疾疼疲效离唐资凉站剖竞部旁旅畜阅羞瓶拳粉料益兼烤烘烦烧烛烟递涛浙涝酒涉消浩海涂浴浮流润浪浸涨烫涌悟悄悔悦害宽家宵宴宾窄容宰案请朗诸读扇袜袖袍被祥课谁调冤谅谈谊剥恳展剧屑弱陵陶陷陪娱娘通能难预桑绢绣验继球理捧堵描域掩捷排掉堆推掀授教掏掠培接控探据掘职基著勒黄萌萝菌菜萄菊萍菠营械梦梢梅检梳梯桶救副票戚爽聋袭盛雪辅辆虚雀堂常匙晨睁眯眼悬野啦晚啄距跃略蛇累唱患唯崖崭崇圈铜铲银甜梨犁移笨笼笛符第敏做袋悠偿偶偷您售停偏假得衔盘船斜盒鸽悉欲彩领脚脖脸脱象够猜猪猎猫猛馅馆凑减毫麻痒痕廊康庸鹿盗章竟商族旋望率着盖粘粗粒断剪兽清添淋淹渠渐混渔淘液淡深婆梁渗情惜惭悼惧惕惊惨惯寇寄宿窑密谋谎祸谜逮敢屠弹随蛋隆隐婚婶颈绩绪续骑绳维绵绸绿琴斑替款堪搭塔越趁趋超提堤博揭喜插揪搜煮援裁搁搂搅握揉斯期欺联散惹葬葛董葡敬葱落朝辜葵棒棋植森椅椒棵棍棉棚棕惠惑逼厨厦硬确雁殖裂雄暂雅辈悲紫辉敞赏掌晴暑最量喷晶喇遇喊景践跌跑遗蛙蛛蜓喝喂喘喉幅帽赌赔黑铸铺链销锁锄锅锈锋锐短智毯鹅剩稍程稀税筐等筑策筛筒答筋筝傲傅牌堡集焦傍储奥街惩御循艇舒番释禽腊脾腔鲁猾猴然馋装蛮就痛童阔善羡普粪尊道曾焰港湖渣湿温渴滑湾渡游滋溉愤慌惰愧愉慨割寒富窜窝窗遍裕裤裙谢谣谦属屡强粥疏隔隙絮嫂登缎缓编骗缘瑞魂肆摄摸填搏塌鼓摆携搬摇搞塘摊蒜勤鹊蓝墓幕蓬蓄蒙蒸献禁楚想槐榆楼概赖酬感碍碑碎碰碗碌雷零雾雹输督龄鉴睛睡睬鄙愚暖盟歇暗照跨跳跪路跟遣蛾蜂嗓置罪罩错锡锣锤锦键锯矮辞稠愁筹签简毁舅鼠催傻像躲微愈遥腰腥腹腾腿触解酱痰廉新韵意粮数煎塑慈煤煌满漠源滤滥滔溪溜滚滨粱滩慎誉塞谨福群殿辟障嫌嫁叠缝缠静碧璃墙撇嘉摧截誓境摘摔聚蔽慕暮蔑模榴榜榨歌遭酷酿酸磁愿需弊裳颗嗽蜻蜡蝇蜘赚锹锻舞稳算箩管僚鼻魄貌膜膊膀鲜疑馒裹敲豪膏遮腐瘦辣竭端旗精歉熄熔漆漂漫滴演漏慢寨赛察蜜谱嫩翠熊凳骡缩慧撕撒趣趟撑播撞撤增聪鞋蕉蔬横槽樱橡飘醋醉震霉瞒题暴瞎影踢踏踩踪蝶蝴嘱墨镇靠稻黎稿稼箱箭篇僵躺僻德艘膝膛熟摩颜毅糊遵潜潮懂额慰劈操燕薯薪薄颠橘整融醒餐嘴蹄器赠默镜赞篮邀衡膨雕磨凝辨辩糖糕燃澡激懒壁避缴";

        public bool award { get; private set; }

        /// <summary>
        /// The slot events are static, so they are subscribed here and removed in OnDisable;
        /// otherwise a disabled manager would keep receiving slot clicks.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            WordResultController.SetFill += SetFill;
            WordResultController.ClearResult += ClearResult;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            WordResultController.SetFill -= SetFill;
            WordResultController.ClearResult -= ClearResult;
        }

        /// <summary>
        /// Refuses to start when the library has nothing at this index, or when the played stage
        /// must be bought first, in which case the purchase prompt is shown instead.
        /// </summary>
        public override bool PrepareGame(int index)
        {
            if (JLCategoryLibrary.instance.NoMore(index))
            {
                return false;
            }

            if (JLCategoryLibrary.instance.current.IsPurchaseStage(JLCategoryLibrary.instance.playedStage))
            {
                JLCategoryLibrary.instance.ShowPurhasePrompt();
                return false;
            }

            return base.PrepareGame(index);
        }

        /// <summary>
        /// The index is stored before LoadQuiz starts because the loaders read quizIndex. The
        /// explanation panel stays hidden until LoadCurrentChengYu fills it.
        /// </summary>
        public override void StartGame(int index)
        {
            base.StartGame(index);

            quizIndex = index;

            if (JLCategoryLibrary.instance == null)
            {
                Debug.Log("[JLGameManager.StartGame] JLCategoryLibrary.instance is null.");
                return;
            }

            award = true;

            explain.SetActive(false);

            StartCoroutine(LoadQuiz());
        }

        /// <summary>
        /// Files are bucketed by hundreds through integer division: id 1234 reads
        /// chengyu/12/1234.json. On success it sets answerText, which releases LoadQuiz, and shows
        /// the explanation.
        /// </summary>
        private IEnumerator LoadCurrentChengYu(int id)
        {
            string _fileName = "chengyu" + Path.DirectorySeparatorChar + id / 100 + Path.DirectorySeparatorChar + id + ".json";

            string filePath = Path.Combine(Application.streamingAssetsPath, _fileName);

            if (!File.Exists(filePath))
            {
                Debug.Log("[JLGameManager.LoadCurrentChengYu] Can not find ChengYu file " + filePath);
                yield return null;
            }

            string fileData = string.Empty;

            // Where the streaming assets path is a URL, the file cannot be read with File, so it
            // is fetched with WWW and the coroutine waits for it.
            if (filePath.Contains("://"))
            {
                WWW www = new WWW(filePath);
                yield return www;

                fileData = www.text;
            }
            else if (File.Exists(filePath))
            {
                fileData = File.ReadAllText(filePath);
            }
            else
            {
                Debug.LogError("Cannot find file [" + filePath + "]");
            }

            if (fileData != null && !fileData.Equals(string.Empty))
            {
                currentChengYu = JsonUtility.FromJson<ChengYu>(fileData);

                answerText = currentChengYu.title;

                explain.SetActive(true);
                explainText.text = currentChengYu.explain;
            }
        }

        /// <summary>
        /// Builds the question text from the idioms at quizIndex-3 to quizIndex-1. j counts every
        /// step, even skipped negative positions, so the size depends only on distance: the oldest
        /// gets 50, then 60, and the latest gets 70. For quizIndex 1, positions -2 and -1 are
        /// skipped, and position 0 is shown at size 70.
        /// </summary>
        private IEnumerator LoadHistory(int[] ids)
        {
            // Clearing happens here, so anything added to questionText before this coroutine ends
            // would be lost.
            questionText.text = string.Empty;

            for (int i = quizIndex - 3, j = 0; i < quizIndex; i++, j++)
            {
                if (i < 0)
                {
                    continue;
                }

                int id = ids[i];

                string _fileName = "chengyu" + Path.DirectorySeparatorChar + id / 100 + Path.DirectorySeparatorChar + id + ".json";

                string filePath = Path.Combine(Application.streamingAssetsPath, _fileName);

                if (!File.Exists(filePath))
                {
                    Debug.Log("[JLGameManager.LoadHistory] Can not find ChengYu file " + filePath);
                    yield return null;
                }

                string fileData = string.Empty;

                if (filePath.Contains("://"))
                {
                    WWW www = new WWW(filePath);
                    yield return www;

                    fileData = www.text;
                }
                else if (File.Exists(filePath))
                {
                    fileData = File.ReadAllText(filePath);
                }
                else
                {
                    Debug.LogError("Cannot find file [" + filePath + "]");
                }

                if (!fileData.Equals(string.Empty))
                {
                    ChengYu chengyu = JsonUtility.FromJson<ChengYu>(fileData);
                    questionText.text += "<size=" + (50 + 10 * j) + ">" + chengyu.title + "</size>\n";
                }
            }

            yield return null;
        }

        /// <summary>
        /// Reads the played stage's id list. It starts the target load without awaiting the
        /// coroutine itself, and instead waits until answerText is no longer empty.
        /// </summary>
        private IEnumerator LoadQuiz()
        {
            int[] ids = JLCategoryLibrary.instance.jielongSet.quizs[JLCategoryLibrary.instance.playedStage].ids;

            answerText = string.Empty;

            StartCoroutine(LoadCurrentChengYu(ids[quizIndex]));

            while (answerText.Equals(string.Empty))
                yield return null;

            // The history must finish before the target line is appended, because LoadHistory
            // starts by clearing questionText.
            yield return StartCoroutine(LoadHistory(ids));

            // The target line is appended last at size 80, one step larger than the nearest
            // history line.
            questionText.text += "<size=80>" + answerText.Substring(0, 1) + "？？？</size>";

            var currentWordResultControllers = answerWordResults.GetComponentsInChildren<WordResultController>();

            foreach (var childcontroller in currentWordResultControllers)
            {
                // Detaching first removes the old slot from the container at once, because Destroy
                // only takes effect later in the frame.
                childcontroller.transform.SetParent(null);
                Destroy(childcontroller.gameObject);
            }

            wordResultControllers.Clear();
            for (int i = 0; i < answerText.Length; i++)
            {
                GameObject newWordResult = Instantiate(wordResultPrefab, answerWordResults);
                WordResultController newWordResultController = newWordResult.GetComponent<WordResultController>();
                if (newWordResultController != null)
                {
                    newWordResultController.transform.localScale = Vector3.one;

                    // Each slot learns its own index, which it passes back through SetFill and
                    // ClearResult.
                    newWordResultController.Initialize(i);

                    wordResultControllers.Add(newWordResultController);
                }
            }

            // The first slot is preset with the character already shown in the question. Because
            // it is never empty, OnSelectWord's first-empty search skips it.
            wordResultControllers[0].SetWord(answerText.Substring(0, 1));

            wordResultFillIndex = -1;
            wordOptionIndexInResult = new int[answerText.Length];

            var currentWordControllers = answerWordOptions.GetComponentsInChildren<WordOptionController>();

            foreach (var childcontroller in currentWordControllers)
            {
                childcontroller.transform.SetParent(null);
                Destroy(childcontroller.gameObject);
            }

            wordOptionControllers.Clear();

            List<string> options = new List<string>();

            // Every answer character is added first, so the tiles always include a tile for each
            // character, even the preset first one.
            for (int i = 0; i < answerText.Length; i++)
            {
                options.Add(answerText.Substring(i, 1));
            }

            // Random characters that are already in the list are rejected until 24 options exist.
            // A four-character answer with no repeats gets 20 distinct extras.
            while (options.Count < 24)
            {
                string s = storage.Substring(Random.Range(0, storage.Length), 1);
                if (!options.Contains(s))
                {
                    options.Add(s);
                }
            }

            // Sorting places the answer characters among the distractors instead of at the first
            // positions.
            options.Sort();

            for (int i = 0; i < 24; i++)
            {
                GameObject newWordOption = Instantiate(wordOptionPrefab, answerWordOptions);
                WordOptionController newWordOptionController = newWordOption.GetComponent<WordOptionController>();
                if (newWordOptionController != null)
                {
                    newWordOptionController.transform.localScale = Vector3.one;

                    // The tile's index i equals its position in wordOptionControllers, which
                    // ClearResult and OnHintClicked use to reach it.
                    newWordOptionController.Initialize(this, options[i], i);

                    wordOptionControllers.Add(newWordOptionController);
                }
            }

            yield return new WaitForEndOfFrame();
        }

        #region IWordOption

        /// <summary>
        /// Fills the slot picked by SetFill and consumes that pick, or else the first empty slot.
        /// It returns false and records nothing when no slot is free. The tile index is saved so
        /// that clearing the slot can reset that tile.
        /// </summary>
        public bool OnSelectWord(string word, int optionIndex)
        {
            int wordResultIndex = -1;

            if (wordResultFillIndex != -1)
            {
                wordResultIndex = wordResultFillIndex;
                wordResultFillIndex = -1;
            }
            else
            {
                for (int i = 0; i < wordResultControllers.Count; i++)
                {
                    if (wordResultControllers[i].GetWord().Equals(string.Empty))
                    {
                        wordResultIndex = i;
                        break;
                    }
                }
            }

            if (wordResultIndex != -1)
            {
                wordResultControllers[wordResultIndex].SetWord(word);
                wordOptionIndexInResult[wordResultIndex] = optionIndex;

                StartCoroutine(Examine());

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Raised by a slot when the player empties it. It resets the tile recorded for that slot
        /// and marks the slot as unmapped.
        /// </summary>
        public void ClearResult(int resultIndex)
        {
            int optionIndex = wordOptionIndexInResult[resultIndex];
            wordOptionControllers[optionIndex].Reset();
            wordOptionIndexInResult[resultIndex] = -1;
        }

        /// <summary>
        /// Only one slot can be picked at a time, so the previously picked slot is reset before the
        /// new index replaces it.
        /// </summary>
        public void SetFill(int index)
        {
            if (wordResultFillIndex != -1)
            {
                wordResultControllers[wordResultFillIndex].Reset();
            }

            wordResultFillIndex = index;
        }

        #endregion

        /// <summary>
        /// Empty slots add nothing to the string, so the answer is only checked once every slot
        /// holds a character. With four slots and one empty, the length is 3 and nothing happens.
        /// </summary>
        private IEnumerator Examine()
        {
            string result = string.Empty;

            for (int i = 0; i < wordResultControllers.Count; i++)
            {
                result += wordResultControllers[i].GetWord();
            }

            if (result.Length == answerText.Length)
            {
                if (result.Equals(answerText))
                {
                    if (AudioPlayer.instance != null)
                    {
                        AudioPlayer.instance.PlaySFX(rightAudio, 1f);
                    }

                    // Progress and the stage award are recorded only when this quiz is newly
                    // solved; replays still win. The award is copied before UpdateProgress runs.
                    if (JLCategoryLibrary.instance != null && JLCategoryLibrary.instance.current.IsNewSubProgress(JLCategoryLibrary.instance.playedStage, quizIndex))
                    {
                        gameData.stageAward = JLCategoryLibrary.instance.current.stageAward;
                        JLCategoryLibrary.instance.current.UpdateProgress(JLCategoryLibrary.instance.playedStage, quizIndex);
                    }

                    gameWin = true;
                    gameOver = true;
                }
                else
                {
                    // A wrong full answer keeps the slots filled and only plays the sound and the
                    // animation trigger.
                    if (AudioPlayer.instance != null)
                    {
                        AudioPlayer.instance.PlaySFX(wrongAudio, 1f);
                    }

                    if (buttonAnimator != null)
                    {
                        buttonAnimator.SetTrigger("WordResultWrong");
                    }
                }
            }

            yield return null;
        }

        public void OnHintClicked()
        {
            if (CurrencyManager.instance.Consume(hintWordPrice, true))
            {
                // Finds the first slot whose character differs from the answer. If every slot
                // matches, index stays 0.
                int index = 0;

                for (int i = 0; i < wordResultControllers.Count; i++)
                {
                    string s = wordResultControllers[i].GetWord();
                    if (!s.Equals(answerText.Substring(i, 1)))
                    {
                        index = i;
                        break;
                    }
                }

                // A slot that already holds a tile gives it back first, as clearing it by hand does.
                if (!wordResultControllers[index].GetWord().Equals(string.Empty))
                {
                    ClearResult(index);
                }

                string wordString = answerText.Substring(index, 1);

                // If no active tile matches, this ends at the tile count.
                int optionIndex = 0;

                // Uses the first still-active tile showing the needed character and disables it,
                // so it cannot be picked again.
                for (; optionIndex < wordOptionControllers.Count; optionIndex++)
                {
                    if (wordOptionControllers[optionIndex].IsActive() && wordOptionControllers[optionIndex].word.Equals(wordString))
                    {
                        wordOptionControllers[optionIndex].Disable();
                        break;
                    }
                }

                // Then the player put the tile in a later wrong slot, and the hint takes it from
                // there.
                for (int i = index + 1; optionIndex == wordOptionControllers.Count && i < wordResultControllers.Count; i++)
                {
                    // Only slots whose own answer character differs qualify, so a correctly placed
                    // copy of the same character stays put. The loop condition ends the search
                    // once a tile index has been taken.
                    if (wordResultControllers[i].GetWord().Equals(wordString) && !answerText.Substring(i, 1).Equals(wordString))
                    {
                        optionIndex = wordOptionIndexInResult[i];
                        wordOptionIndexInResult[i] = -1;
                        wordResultControllers[i].SetWord(string.Empty);
                    }
                }

                // The hinted character goes into the slot with its tile recorded, then Examine
                // runs as it would after a manual placement.
                wordResultControllers[index].SetWord(wordString);
                wordOptionIndexInResult[index] = optionIndex;

                StartCoroutine(Examine());
            }
            else
            {
                // When the currency cannot be spent, only the generic sound plays and nothing
                // changes.
                if (AudioPlayer.instance != null)
                {
                    AudioPlayer.instance.PlaySFX(1f);
                }
            }
        }
    }
}
