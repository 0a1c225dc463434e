#!/usr/bin/env bash
# Makes the stand-in scanners' invoice images (plain sample sheets, no real invoice) from the text
# files of their fields, with ImageMagick: 2480x1500, about a 300 dpi scan, each field where
# FormTssm's ImageRect scrolls to. Run once by hand; the images are kept in the repository.
set -euo pipefail
cd "$(dirname "$0")"
font=/usr/share/fonts/truetype/wqy/wqy-microhei.ttc
mono=$(fc-match -f '%{file}' 'WenQuanYi Micro Hei Mono')
for txt in invoice*.txt; do
  declare -A f=()
  while IFS='=' read -r k v; do [ -n "$k" ] && f[$k]=$v; done < <(grep '=' "$txt")
  convert -size 2480x1500 xc:white -fill none -stroke '#8b4513' -strokewidth 3 \
    -draw 'rectangle 30 30 2450 1470' -draw 'line 30 300 2450 300' -draw 'line 30 600 2450 600' \
    -draw 'line 1550 300 1550 600' -draw 'line 30 960 2450 960' -draw 'line 30 1160 2450 1160' \
    -stroke none -fill '#8b4513' -font "$font" \
    -pointsize 80 -annotate +820+150 '增值税专用发票（样张）' \
    -pointsize 44 -annotate +340+110 "发票代码 ${f[FPDM]}" -annotate +1850+110 "No ${f[FPHM]}" \
    -pointsize 40 -annotate +1870+260 "开票日期 20${f[KPRQ]:0:2}-${f[KPRQ]:2:2}-${f[KPRQ]:4:2}" \
    -annotate +60+450 '购买方' -annotate +600+450 "纳税人识别号 ${f[GFSBH]}" -annotate +1580+340 '密码区' \
    -annotate +60+680 '货物或应税劳务名称        规格型号        数量        单价' \
    -annotate +60+1060 '合计' -annotate +1730+1060 "金额 ${f[JE]}" -annotate +2090+1060 "税额 ${f[SE]}" \
    -annotate +60+1300 '销售方' -annotate +600+1300 "纳税人识别号 ${f[XFSBH]}" \
    -fill black -font "$mono" -pointsize 36 -annotate +1650+390 "${f[MW1]}" -annotate +1650+440 "${f[MW2]}" \
    -annotate +1650+490 "${f[MW3]}" -annotate +1650+540 "${f[MW4]}" \
    -type Grayscale -depth 8 "${txt%.txt}.png"
done
